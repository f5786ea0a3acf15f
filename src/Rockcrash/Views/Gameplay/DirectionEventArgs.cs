/*
 * Carries the direction reported by the on-screen pad when it changes.
 */
using System;
using PelroNia.Common.Data.Grid;

namespace PelroNia.Rockcrash.Views.Gameplay
{
    public class DirectionEventArgs : EventArgs
    {
        public Direction Direction { get; }
        
        public DirectionEventArgs(Direction direction)
        {
            Direction = direction;
        }
    }
}
