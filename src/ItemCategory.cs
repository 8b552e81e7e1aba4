/*
 * An empty asset used as an identity only; items and slots match when they reference the same
 * asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Item Category")]
public class ItemCategory : ScriptableObject
{
}
