/*
 * Saved play state for the school master, the answer game, the own character, riddles, teachers
 * and the sign-in day count; OnReset builds fresh parts equal to the field initializers, as used
 * for a save with no file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayState : ILocalData
{
    public SchoolMaster.SchoolMasterState SchoolMasterState = new SchoolMaster.SchoolMasterState();
    public AnswerGameSystem.AnswerGameState AnswerGameState = new AnswerGameSystem.AnswerGameState();
    public Character.OwnCharacterState OwnCharacterState = new Character.OwnCharacterState();
    public RiddleStates PlayRiddleStates = new RiddleStates();
    public List<Teacher.TeacherState> TeacherStates = new List<Teacher.TeacherState>();
    /// <summary>
    /// Read by SignCtrl.GetTotalSign.
    /// </summary>
    public int TotalSignDays;

    public void OnReset()
    {
        SchoolMasterState = new SchoolMaster.SchoolMasterState();
        AnswerGameState = new AnswerGameSystem.AnswerGameState();
        OwnCharacterState = new Character.OwnCharacterState();
        PlayRiddleStates = new RiddleStates();
        TeacherStates = new List<Teacher.TeacherState>();
        TotalSignDays = 0;
    }
}
