/// <summary>
/// 定数定義
/// </summary>
public static class Constant
{
	// 全ステージ数
	public const int STAGE_COUNT = 10;
	// 全ロボット数
	public const int ROBOT_COUNT = 9;
	// 全レベル数
	public const int LEVEL_COUNT = 3;
	// 試合開始時間
	public const int ROUND_TIME = 99;
	// 全トークン数
	public const int TOKEN_COUNT = 28;
	// アップグレードで強化できる項目数
	public const int UPGRADE_LEVEL = 25;
}
