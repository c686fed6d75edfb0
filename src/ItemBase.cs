/*
 * Empty MonoBehaviour base shared by the store, friend and score list items.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
}
