/*
 * Keeps the saved red-point records; each pairs a condition (type plus message ID) with args whose
 * _HasCheck flag says whether the player has seen it. At runtime the records sit in a dictionary
 * grouped by type. Unity serializes the flat _RedPointDatas list, which OnBeforeSerialize rebuilds
 * from the dictionary and OnAfterDeserialize regroups back into it. RedPointManager works through
 * AddUnCheck and the two Find overloads. OnReset or deserialization must run before these, since
 * they are what create the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RedPoint
{
    /// <summary>
    /// 红点数据
    /// </summary>
    [Serializable]
    public class RedPointData : ISerializationCallbackReceiver, ILocalData
    {
        /// <summary>
        /// 红点字典 类型->多个不同信息
        /// </summary>
        private Dictionary<RedPointType, List<RedPointDataPair>> _RedPoints;

        /// <summary>
        /// 序列化之后的数据
        /// </summary>
        [SerializeField]
        private List<RedPointDataPair> _RedPointDatas;


        /// <summary>
        /// Starts both the dictionary and the serialized list empty.
        /// </summary>
        public void OnReset()
        {
            _RedPoints = new Dictionary<RedPointType, List<RedPointDataPair>>();
            _RedPointDatas = new List<RedPointDataPair>();
        }

        /// <summary>
        /// 往表内添加一条尚未查看的信息
        /// </summary>
        public void AddUnCheck(RedPointDataCheck checkCondition)
        {
            List<RedPointDataPair> pairDatas;
            // Creates the type's list on first use, so a record of a new type has somewhere to go.
            if (!_RedPoints.TryGetValue(checkCondition._Type, out pairDatas))
            {
                pairDatas = new List<RedPointDataPair>();
                _RedPoints[checkCondition._Type] = pairDatas;
            }

            // Records match on both type and message, so one type can hold many records, one per
            // message.
            var find = pairDatas.FirstOrDefault(x => x._Condition.Compare(checkCondition));
            if (find == null)
            {
                // New args start with _HasCheck false, so a new record begins unseen.
                pairDatas.Add(new RedPointDataPair(checkCondition, new RedPointDataArgs()));
            }
            else
            {
                // A repeat of an existing record re-arms it: its flag goes back to unseen instead
                // of a duplicate being added.
                find._Args._HasCheck = false;
            }
        }

        /// <summary>
        /// 移除数据表中的红点
        /// </summary>
        [Obsolete("重复使用的通知暂时没有必要移除")]
        public void RemoveChecked(RedPointDataCheck checkCondition)
        {
        }

        /// <summary>
        /// 查表
        /// </summary>
        public RedPointDataArgs Find(RedPointDataCheck chekcArgs)
        {
            RedPointDataPair result = null;

            var redPointType = chekcArgs._Type;

            // Goes through Find(type), so looking up an unknown type leaves an empty list stored
            // for it.
            var dats = Find(redPointType);
            result = dats.FirstOrDefault(x => x._Condition.Compare(chekcArgs));

            // Null when no record matches; RedPointManager.IfChecked reads that as seen.
            return result?._Args;
        }
        public List<RedPointDataPair> Find(RedPointType type)
        {
            List<RedPointDataPair> result;

            // An unknown type gets an empty list stored in the dictionary. The result is therefore
            // never null, and a later AddUnCheck adds into this same list.
            if (!_RedPoints.TryGetValue(type, out result))
            {
                result = new List<RedPointDataPair>();
                _RedPoints[type] = result;
            }

            return result;
        }

        #region ISerializationCallbackReceiver

        public void OnBeforeSerialize()
        {
            // The list is rebuilt from scratch on every save; the pairs are new but share the
            // dictionary's condition and args objects.
            _RedPointDatas = new List<RedPointDataPair>();

            // 打包字典
            foreach (var typeData in _RedPoints)
            {
                foreach (var passage in typeData.Value)
                {
                    _RedPointDatas.Add(new RedPointDataPair(passage._Condition, passage._Args));
                }
            }
        }

        public void OnAfterDeserialize()
        {
            // Regrouping starts from an empty dictionary, so the deserialized list fully replaces
            // the runtime state, and records keep their serialized order within each type.
            _RedPoints = new Dictionary<RedPointType, List<RedPointDataPair>>();
            // 解包成字典
            for (int i = 0, datasLength = _RedPointDatas.Count; i < datasLength; i++)
            {
                List<RedPointDataPair> tempRoot;

                var check = _RedPointDatas[i]._Condition;
                if (!_RedPoints.TryGetValue(check._Type,out tempRoot))
                {
                    tempRoot = new List<RedPointDataPair>();
                    _RedPoints[check._Type] = tempRoot;
                }

                _RedPoints[check._Type].Add(new RedPointDataPair(check, _RedPointDatas[i]._Args));
            }
        }


        #endregion
    }

    /// <summary>
    /// 检测条件和数据的组合
    /// </summary>
    [Serializable]
    public class RedPointDataPair
    {
        /// <summary>
        /// 红点检测参数
        /// </summary>
        public RedPointDataCheck _Condition;
        /// <summary>
        /// 红点参数
        /// </summary>
        public RedPointDataArgs _Args;

        public RedPointDataPair(RedPointDataCheck condition, RedPointDataArgs args)
        {
            this._Condition = condition;
            this._Args = args;
        }
    }

    /// <summary>
    /// 用于检测是否存在红点的参数
    /// </summary>
    [Serializable]
    public class RedPointDataCheck
    {
        /// <summary>
        /// 类型
        /// </summary>
        public RedPointType _Type;
        /// <summary>
        /// 消息体ID 誊的时候保存唯一性
        /// </summary>
        public string _Message;

        public RedPointDataCheck(RedPointType type, string message)
        {
            this._Type = type;
            this._Message = message;
        }

        public bool Compare(RedPointDataCheck instance)
        {
            // Messages compare by ordinal string equality, so two null messages match, but an
            // empty message matches only another empty one.
            var flag = _Type == instance._Type &&
                   _Message == instance._Message;

            return flag;
        }
    }

    /// <summary>
    /// 红点数据
    /// </summary>
    [Serializable]
    public class RedPointDataArgs
    {
        /// <summary>
        /// 已查看过 或 很久之前查过了 那么不再提示
        /// </summary>
        public bool _HasCheck;

    }



}
