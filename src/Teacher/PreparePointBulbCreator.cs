/*
 * Shows one bulb per completed preparation of the teacher named by _TeacherID: a prepare-complete
 * event adds a child instance of the prefab, a pick-up event destroys the oldest one, and _Count
 * gives how many remain. Events for other teachers are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Teacher
{
    /// <summary>
    /// Makes a bulb for each preparation its teacher completes; picking one up takes it away.
    /// </summary>
    public class PreparePointBulbCreator : MonoBehaviour
    {
        public string _TeacherID;
        public GameObject _BulbPrefab;

        List<GameObject> _Bulbs = new List<GameObject>();

        public int _Count
        {
            get { return _Bulbs.Count; }
        }

        void OnEnable()
        {
            // Listening only while enabled, so events raised while the object is disabled add or
            // remove no bulb.
            EventCentre.AddListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.AddListener<OnPlayerPickUpBulbArgs>(GameEventType.OnPlayerPickUpBulb, OnPlayerPickUpBulb);
        }

        void OnDisable()
        {
            EventCentre.RemoveListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.RemoveListener<OnPlayerPickUpBulbArgs>(GameEventType.OnPlayerPickUpBulb, OnPlayerPickUpBulb);
        }

        void OnPrepareComplete(OnPrepareCompleteArgs args)
        {
            if (args._TeacherID != _TeacherID)
                return;
            GameObject bulb = Instantiate(_BulbPrefab);
            bulb.transform.SetParent(transform, false);
            bulb.SetActive(true);
            _Bulbs.Add(bulb);
        }

        void OnPlayerPickUpBulb(OnPlayerPickUpBulbArgs args)
        {
            if (args._TeacherID != _TeacherID || _Bulbs.Count == 0)
                return;
            // First made, first taken: the oldest bulb goes.
            Destroy(_Bulbs[0]);
            _Bulbs.RemoveAt(0);
        }
    }
}
