/*
 * Callbacks a state gets from StateMachine: setup, enter/exit, stack push/pop and frame updates.
 */
namespace PelroNia.Chemystery.Prototyping.V1
{
    public interface IState
    {
        void Initialise(StateMachine stateMachine);

        void Enter();

        void Exit();

        void PushedDown();

        void PoppedUp();

        void Update();

        void FixedUpdate();
    }
}
