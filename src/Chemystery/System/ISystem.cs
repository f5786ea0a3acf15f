/*
 * Contract for a system that can be enabled, ticked and destroyed.
 */
namespace PelroNia.Chemystery.System
{
    public interface ISystem
    {
        bool Destroyed { get; }

        bool Enabled { get; set; }

        void DoVariableTick();

        void Destroy();
    }
}
