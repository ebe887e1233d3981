using System.Collections.Generic;
using UnityEngine;

/* 
The Finite State Machine class.
It has a list of valid states and the methods to Add, Delete and Replace states.
Reacts to a transition by checking in the Map if there's a state for that given transition and 
if the state exist, it makes a transition.
*/
public class FSMSystem
{
    //States currently on this FSM
    private List<FSMState> states;

    //公開CurrentState的getter
    public StateID CurrentStateID { get { return currentStateID; } }
    private StateID currentStateID;
    //公開CurrentState的getter
    public FSMState CurrentState { get { return currentState; } }
    private FSMState currentState;

    /// <summary>
    /// 初始化FSM
    /// </summary>
    /// <param name="defaultID"></param>
    /// <param name="defaultState"></param>
    public FSMSystem(StateID defaultID, FSMState defaultState)
    {
        // The default state is entered here but not put into states. PerformTransition only
        // searches that list, so it must also be added with AddState.
        states = new List<FSMState>();
        currentStateID = defaultID;
        currentState = defaultState;
        currentState.DoBeforeEntering();
    }

    /* This function add a state to the current list of FSMStates on the system */
    public void AddState(FSMState s)
    {
        if (s == null)
        {
            Debug.LogError("FSM ERROR: Null reference is not allowed");
        }

        // The first added state becomes current, replacing the constructor's default without
        // DoBeforeLeaving or DoBeforeEntering.
        if(states.Count == 0)
        {
            states.Add(s);
            currentState = s;
            currentStateID = s.ID;
            return;
        }

        // Duplicate IDs are logged but still added. Transitions resolve to the earliest match in
        // the list.
        foreach (FSMState state in states)
        {
            if (state.ID == s.ID)
            {
                Debug.Log("FSM:state " + s.ID.ToString() + " has already been added");
            }
        }

        states.Add(s);
    }

    //This method delete a state from the FSM List if it exists 
    public void DeleteState(StateID id)
    {
        if(id == StateID.NullStateID)
        {
            Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
            return;
        }

        foreach (FSMState state in states)
        {
            if (state.ID == id)
            {
                // Returning right after Remove keeps the foreach from continuing over a modified
                // list, which would throw.
                states.Remove(state);
                return;
            }
        }
        Debug.LogError("FSM ERROR: Impossible to delete state " + id.ToString() + ". It was not on the list of states");
    }

    /// <summary>
    /// 狀態轉換，傳入 Transition 常數，每個狀態都有指定的 Transition 類型與改變的目標狀態
    /// 刪除目前的狀態，根據 Transition 中的種類新增目標狀態，並註冊目標狀態 (Enter) 為當前使用的狀態
    /// </summary>
    public bool PerformTransition(Transition trans)
    {
        //Check for NullTransition
        if (trans == Transition.NullTransition)
        {
            Debug.LogError("FSM ERROR: NullTransition is not allowed for a real transition");
            return false;
        }

        //Check if the currentState has the transition passed as argument
        StateID id = currentState.GetOutputState(trans);
        // Only the current state's own map decides the target. NullStateID means no route for this
        // transition.
        if (id == StateID.NullStateID)
        {
            return false;
        }

        //Update the currentStateID and currentState		
        foreach (FSMState state in states)
        {
            if(state.ID == id)
            {
                // Leave runs on the old state before the swap and Enter on the new one after.
                currentState.DoBeforeLeaving();

                currentStateID = id;
                currentState = state;

                currentState.DoBeforeEntering();
                return true;
            }
        }
        return false;
    }
}
