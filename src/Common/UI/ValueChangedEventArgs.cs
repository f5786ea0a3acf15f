/*
 * Event arguments carrying the new value of a changed property.
 */
namespace PelroNia.Common.UI
{
    using System;

    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T value)
        {
            this.Value = value;
        }

        public T Value { get; }
    }
}
