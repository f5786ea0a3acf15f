/*
 * Forwards Unity's per-frame Update to an assignable callback, so plain C# code gets frame ticks.
 */
using System;
using UnityEngine;

namespace PelroNia.Common.Behaviour
{
    public class UpdateDelegate : MonoBehaviour
    {
        public Action OnUpdate { get; set; }

        public void Update()
        {
            this.OnUpdate?.Invoke();
        }
    }
}
