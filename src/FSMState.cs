using System.Collections.Generic;
using UnityEngine;

public enum StateID
{
    NullStateID = 0,
}

public enum Transition
{
    NullTransition = 0,
}

/// <summary>
/// A state of FSMSystem with its own map from transitions to the states they lead to.
/// </summary>
public abstract class FSMState
{
    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    public StateID ID { get; private set; }

    protected FSMState(StateID id)
    {
        ID = id;
    }

    public void AddTransition(Transition trans, StateID id)
    {
        if (trans == Transition.NullTransition || id == StateID.NullStateID)
        {
            Debug.LogError("FSMState ERROR: NullTransition and NullStateID are not allowed for a real transition");
            return;
        }
        map[trans] = id;
    }

    /// <summary>
    /// NullStateID when this state has no route for the transition.
    /// </summary>
    public StateID GetOutputState(Transition trans)
    {
        StateID id;
        return map.TryGetValue(trans, out id) ? id : StateID.NullStateID;
    }

    public virtual void DoBeforeEntering()
    {
    }

    public virtual void DoBeforeLeaving()
    {
    }
}
