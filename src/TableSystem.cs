/*
 * Holds every static data table in one singleton. Each private table object owns a dictionary, and
 * a matching property hands out that same dictionary so callers index records directly, e.g.
 * Singleton<TableSystem>.Ref.GoldTable[id]. Init loads each table from its XML resource path in a
 * fixed order, and Clear empties the dictionaries in place. HitTable and BlockTable are keyed by
 * ActionType and the rest by int.
 */
using UnityEngine;

using System.Collections.Generic;

#region TableSystem
public class TableSystem : Singleton<TableSystem>
{
    #region Table
    /// <summary>
    /// The table objects are created with the singleton and never reassigned here. A dictionary
    /// reference taken from a property is therefore the same one that Clear empties and LoadFromXML
    /// fills.
    /// </summary>
    private ActorTable m_rActorTable = new ActorTable();
    private AnimTable m_rAnimTable = new AnimTable();
    private ComboTable m_rComboTable = new ComboTable();
    private HitTable m_rHitTable = new HitTable();
    private BlockTable m_rBlockTable = new BlockTable();
	private BehaviorTable m_rBehaviorTable = new BehaviorTable();
    private HadokenTable m_rHadokenTable = new HadokenTable();
    private SfxTable m_rSfxTable = new SfxTable();
    private SuperComboTable m_rSuperComboTable = new SuperComboTable();
    private TokenTable m_rTokenTable = new TokenTable();
    private GoldTable m_rGoldTable = new GoldTable();
    private MineralTable m_rMineralTable = new MineralTable();
    private UpgradeTable m_rUpgradeTable = new UpgradeTable();
    private FriendTable m_rFriendTable = new FriendTable();
    private SoundTable m_rSoundTable = new SoundTable();
    private LocalizeTable m_rLocalizeTable = new LocalizeTable();
    #endregion

    #region TableProperty
    /// <summary>
    /// Each property returns the table's own dictionary rather than a copy, so a caller that adds
    /// or removes entries changes the shared table.
    /// </summary>
    public Dictionary<int, ActorRecord> ActorTable
    {
        get { return m_rActorTable.m_rActorDict; }
    }
    public Dictionary<int, AnimRecord> AnimTable
    {
        get { return m_rAnimTable.m_rAnimDict; }
    }
    public Dictionary<int, ComboRecord> ComboTable
    {
        get { return m_rComboTable.m_rComboDict; }
    }
    public Dictionary<ActionType, HitRecord> HitTable
    {
        get { return m_rHitTable.m_rHitDict; }
    }
    public Dictionary<ActionType, BlockRecord> BlockTable
    {
        get { return m_rBlockTable.m_rBlockDict; }
    }
	public Dictionary<int, BehaviorRecord> BehaviorTable
    {
        get { return m_rBehaviorTable.m_rBehaviorDict; }
    }
	public Dictionary<int, HadokenRecord> HadokenTable
    {
        get { return m_rHadokenTable.m_rHadokenDict; }
    }
    public Dictionary<int, SfxRecord> SfxTable
    {
        get { return m_rSfxTable.m_rSfxDict; }
    }
    public Dictionary<int, SuperComboRecord> SuperComboTable
    {
        get { return m_rSuperComboTable.m_rSuperComboDict; }
    }
    public Dictionary<int, TokenRecord> TokenTable
    {
        get { return m_rTokenTable.m_rTokenDict; }
    }
    public Dictionary<int, GoldRecord> GoldTable
    {
        get { return m_rGoldTable.m_rGoldDict; }
    }
    public Dictionary<int, MineralRecord> MineralTable
    {
        get { return m_rMineralTable.m_rMineralDict; }
    }
    public Dictionary<int, UpgradeRecord> UpgradeTable
    {
        get { return m_rUpgradeTable.m_rUpgradeDict; }
    }
    public Dictionary<int, FriendRecord> FriendTable
    {
        get { return m_rFriendTable.m_rFriendDict; }
    }
    public Dictionary<int, SoundRecord> SoundTable
    {
        get { return m_rSoundTable.m_rSoundDict; }
    }
    public Dictionary<int, LocalizeRecord> LocalizeTable
    {
        get { return m_rLocalizeTable.m_rLocalizeDict; }
    }
    #endregion

    #region TableMethod
    /// <summary>
    /// Each LoadFromXML adds with Dictionary.Add, so running Init again without Clear would meet
    /// existing keys and throw. The bool results are not checked here.
    /// </summary>
    public override void Init()
    {
        m_rActorTable.LoadFromXML("Table/ActorTable");
        m_rAnimTable.LoadFromXML("Table/AnimTable");
        m_rComboTable.LoadFromXML("Table/ComboTable");
        m_rHitTable.LoadFromXML("Table/HitTable");
        m_rBlockTable.LoadFromXML("Table/BlockTable");
		m_rBehaviorTable.LoadFromXML("Table/BehaviorTable");
        m_rHadokenTable.LoadFromXML("Table/HadokenTable");
        m_rSfxTable.LoadFromXML("Table/SfxTable");
        m_rSuperComboTable.LoadFromXML("Table/SuperComboTable");
        m_rTokenTable.LoadFromXML("Table/TokenTable");
        m_rGoldTable.LoadFromXML("Table/GoldTable");
        m_rMineralTable.LoadFromXML("Table/MineralTable");
        m_rUpgradeTable.LoadFromXML("Table/UpgradeTable");
        m_rFriendTable.LoadFromXML("Table/FriendTable");
        // The sound table also loads every AudioClip during this call.
        m_rSoundTable.LoadFromXML("Table/SoundTable");
        m_rLocalizeTable.LoadFromXML("Table/LocalizeTable");
    }
    /// <summary>
    /// Clear works through the properties, emptying each dictionary while keeping the table
    /// objects, so records added later by LoadFromXML go into the same dictionaries.
    /// </summary>
    public  override void Clear()
    {
        // Table
        ActorTable.Clear();
        AnimTable.Clear();
        ComboTable.Clear();
        HitTable.Clear();
        BlockTable.Clear();
        BehaviorTable.Clear();
        HadokenTable.Clear();
        SfxTable.Clear();
        SuperComboTable.Clear();
        TokenTable.Clear();
        GoldTable.Clear();
        MineralTable.Clear();
        UpgradeTable.Clear();
        FriendTable.Clear();
        SoundTable.Clear();
        LocalizeTable.Clear();
    }
    #endregion
}
#endregion
