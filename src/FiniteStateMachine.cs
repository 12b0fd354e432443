/*
 * Holds one current state as a delegate that takes GameTime and runs it on each Update. Changing
 * state means passing a different method to SetState; while no state is set, Update does nothing.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common
{
    public class FiniteStateMachine
    {
        private Action<GameTime> _activeState;

        public void SetState(Action<GameTime> state)
        {
            _activeState = state;
        }

        public Action<GameTime> GetState()
        {
            return _activeState;
        }

        public void Update(GameTime gameTime)
        {
            _activeState?.Invoke(gameTime);
        }

        public string GetStateName()
        {
            // Returns the name of the method behind the delegate. With no state set, _activeState
            // is null and this call throws.
            return _activeState.GetMethodInfo().Name;
        }
    }
}
