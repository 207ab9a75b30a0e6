using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines handed over from other threads on the main thread, from the next frame.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher _instance;
    private readonly Queue<IEnumerator> _queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (!_instance)
        {
            throw new Exception("UnityMainThreadDispatcher is not in the scene.");
        }
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (_queue)
        {
            _queue.Enqueue(action);
        }
    }

    void Update()
    {
        lock (_queue)
        {
            while (_queue.Count > 0)
            {
                StartCoroutine(_queue.Dequeue());
            }
        }
    }
}
