/*
 * Holds the enabled and destroyed flags of a system and turns changes to them into protected
 * events for subclasses. Ticks are passed on only while the system is enabled.
 */
using System;

namespace PelroNia.Chemystery.System
{
    public abstract class BaseSystem : ISystem
    {
        private bool enabled = true;

        protected event EventHandler<EventArgs> OnVariableTick;
        protected event EventHandler<EventArgs> OnStarted;
        protected event EventHandler<EventArgs> OnStopped;
        protected event EventHandler<EventArgs> OnDestroy;

        public bool Enabled
        {
            get => enabled;
            set => SetEnabled(value);
        }
        public bool Destroyed { get; private set; }

        public void DoVariableTick()
        {
            if (!Enabled) return;
            OnVariableTick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Disabling before marking destroyed lets OnStopped fire for an enabled system. Afterwards
        /// SetEnabled ignores every change.
        /// </summary>
        public void Destroy()
        {
            Enabled = false;
            Destroyed = true;
            OnDestroy?.Invoke(this, EventArgs.Empty);
        }

        private void SetEnabled(bool value)
        {
            // Setting the current value again raises nothing.
            if (Destroyed || enabled == value) return;
            enabled = value;
            if (enabled)
            {
                OnStarted?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnStopped?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
