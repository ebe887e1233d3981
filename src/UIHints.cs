/*
 * Shows short text hints built from one message prefab. ShowText reuses a single instance made in
 * Awake, so a new message replaces the one on screen. ShowTextQ queues messages that Update
 * releases one per second, each in its own instance that is destroyed after 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintInfo
{
    public string _Message;
}
public class UIHints : MonoSingleton<UIHints>, IHints
{
    public GameObject _MessagePrefab;

    GameObject _Instance_Single;
    HintInfo _HintInfo_Single;

    void Awake()
    {
        _HintInfo_Single = new HintInfo();
        _Instance_Single = Instantiate(_MessagePrefab);
    }

    public void ShowText(string message)
    {
        var info = new HintInfo() { _Message = message };
        CreateMessage(_Instance_Single, info);
    }

    Queue<HintInfo> _HintInfoQ = new Queue<HintInfo>();
    //多行显示，适合于成功信息
    public void ShowTextQ(string message)
    {
        var info = new HintInfo() { _Message = message };
        _HintInfoQ.Enqueue(info);
    }

    void CreateMessage(GameObject go, HintInfo info)
    {
        go.transform.SetParent(transform, false);
        go.GetComponentInChildren<Emoji.EmojiMessage>().SetMessage(info._Message);
        // Replaying "Start" from normalized time 0 restarts the animation even if the previous
        // message is still playing.
        go.GetComponent<Animator>().Play("Start", 0,0);
    }
    float _PerDelay = 1, Timer;
    void UpdateQ()
    {
        // Timer keeps counting down while the queue is empty, so the first message after a pause
        // shows at once; three messages queued together show at about 0, 1 and 2 s, and with a 2 s
        // lifetime two can overlap.
        Timer -= Time.deltaTime;
        if (_HintInfoQ.Count == 0)
            return;

        if (Timer > 0)
            return;
        Timer = _PerDelay;
        HintInfo info = _HintInfoQ.Dequeue();
        GameObject n = Instantiate(_MessagePrefab);
        n.transform.SetParent(transform, false);
        n.GetComponentInChildren<Emoji.EmojiMessage>().SetMessage(info._Message);
        n.GetComponent<Animator>().SetTrigger("Play");
        Destroy(n, 2);
    }
    void Update()
    {
        UpdateQ();
    }
}
