using System;
using System.Collections.Generic;

namespace Teacher
{
    /// <summary>
    /// The player's teachers, from the saved play state.
    /// </summary>
    public class TeacherCharacterCtrl : Singleton<TeacherCharacterCtrl>
    {
        List<TeacherState> _States
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayState.TeacherStates; }
        }

        public List<string> _TeachersInstanceID
        {
            get { return _States.ConvertAll(x => x.InstanceID); }
        }

        public TeacherState FindState(string instanceID)
        {
            return _States.Find(x => x.InstanceID == instanceID);
        }

        /// <summary>
        /// Starts a lesson preparation when none is under way.
        /// </summary>
        /// <param name="playerActiveWork">the player started it, not the school master</param>
        /// <param name="save">save the play state at once</param>
        public void StartPrepare(string instanceID, bool playerActiveWork, bool save)
        {
            var state = FindState(instanceID);
            if (state.HandingPrepareInfos != null)
                return;
            state._PrepareInfos.Add(new PrepareInfo());
            EventCentre.Broadcast(GameEventType.OnTeacherStartPrepare, new OnTeacherStartPrepareArgs(state.TeacherID, playerActiveWork));
            if (save)
                Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }
    }

    [Serializable]
    public class TeacherState
    {
        public string InstanceID;
        public string TeacherID;
        /// <summary>Seconds released from the level-up wait.</summary>
        public int ReleaseLevelUpTime;
        /// <summary>
        /// At most one; a list since Unity's serializer keeps no null.
        /// </summary>
        public List<PrepareInfo> _PrepareInfos = new List<PrepareInfo>();

        /// <summary>The preparation under way, null when none.</summary>
        public PrepareInfo HandingPrepareInfos
        {
            get { return _PrepareInfos.Count > 0 ? _PrepareInfos[0] : null; }
        }
    }

    [Serializable]
    public class PrepareInfo
    {
        /// <summary>Seconds released from the preparation time.</summary>
        public int CurPrepareReleaseTime;
    }
}
