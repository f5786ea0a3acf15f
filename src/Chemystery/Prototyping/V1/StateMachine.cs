/*
 * Keeps states on a stack where only the top one receives Update and FixedUpdate. Pushing calls
 * PushedDown on the old top before the new state is initialised and entered. Popping exits the top
 * before the state beneath gets PoppedUp.
 */
using System.Collections.Generic;

namespace PelroNia.Chemystery.Prototyping.V1
{
    public class StateMachine
    {
        private readonly Stack<IState> stateStack = new Stack<IState>();

        public StateMachine(IState initial)
        {
            PushState(initial);
        }

        /// <summary>
        /// With A under B, ChangeState(C) runs B.Exit, A.PoppedUp, A.PushedDown, then C.Enter,
        /// leaving A under C.
        /// </summary>
        public void ChangeState(IState state)
        {
            PopState();
            PushState(state);
        }

        public void PushState(IState state)
        {
            if (stateStack.Count > 0)
            {
                stateStack.Peek().PushedDown();
            }

            stateStack.Push(state);
            state.Initialise(this);
            state.Enter();
        }

        /// <summary>
        /// Popping an empty stack does nothing.
        /// </summary>
        public void PopState()
        {
            if (stateStack.Count > 0)
            {
                var previous = stateStack.Pop();
                previous.Exit();

                if (stateStack.Count > 0)
                {
                    stateStack.Peek().PoppedUp();
                }
            }
        }

        public void Update()
        {
            if (stateStack.Count > 0)
            {
                var state = stateStack.Peek();
                state.Update();
            }
        }

        public void FixedUpdate()
        {
            if (stateStack.Count > 0)
            {
                var state = stateStack.Peek();
                state.FixedUpdate();
            }
        }
    }
}
