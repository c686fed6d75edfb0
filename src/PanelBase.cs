/*
 * Empty MonoBehaviour base that each panel class in these files derives from.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
}
