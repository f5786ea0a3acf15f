/*
 * Marker component: SpecialInput.IsOverUI skips raycast hits on objects that carry it.
 */
using UnityEngine;

namespace PelroNia.Chemystery.Test
{
    public class IgnoreInput : MonoBehaviour { }
}
