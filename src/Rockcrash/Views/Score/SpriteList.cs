/*
 * Component exposing a public sprite array that Unity serializes.
 */
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Score
{
    public class SpriteList : MonoBehaviour
    {
        public Sprite[] Sprites;
    }
}
