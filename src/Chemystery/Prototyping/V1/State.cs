/*
 * Base class for states run by StateMachine. Every hook is a no-op to override, and the protected
 * helpers forward transitions to the machine that pushed this state.
 */
namespace PelroNia.Chemystery.Prototyping.V1
{
    public class State : IState
    {
        private StateMachine stateMachine;

        /// <summary>
        /// StateMachine.PushState calls this before Enter, so the helpers below work from Enter
        /// onward but not before the state has been pushed.
        /// </summary>
        public void Initialise(StateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
        }

        public virtual void Enter() { }

        public virtual void Exit() { }

        public virtual void PushedDown() { }

        public virtual void PoppedUp() { }

        public virtual void Update() { }

        public virtual void FixedUpdate() { }

        protected void ChangeState(IState state)
        {
            stateMachine.ChangeState(state);
        }

        protected void PushState(IState state)
        {
            stateMachine.PushState(state);
        }

        protected void PopState()
        {
            stateMachine.PopState();
        }
    }
}
