/*
 * Splits touches on the pool into taps and long presses. A press held for one second fires
 * OnLongTouchPool. Releasing earlier ends that timer, and the stream is resubscribed for the next
 * press. Press and release times are paired in order, and a pair shorter than one second fires
 * OnTouchPool: a 0.4 s tap counts, but a 1.2 s hold does not.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

public class Pool : MonoBehaviour {
    [SerializeField]
    private UnityEvent OnTouchPool;

    [SerializeField]
    private UnityEvent OnLongTouchPool;

    void Start() {
        var eventTrigger = gameObject.AddComponent<ObservableEventTrigger>();

        float longTapTime = 1f;

        var down = eventTrigger.OnPointerDownAsObservable();
        var up = eventTrigger.OnPointerUpAsObservable();

        down
            .SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(longTapTime)))
            .TakeUntil(up)
            .RepeatUntilDestroy(gameObject)
            .Subscribe(_ => {
                OnLongTouchPool.Invoke();
            })
            .AddTo(gameObject);

        down.Timestamp()
            .Zip(up.Timestamp(), (d, u) => (u.Timestamp - d.Timestamp).TotalMilliseconds / 1000.0)
            .Where(time => time < longTapTime)
            .Subscribe(t => {
                OnTouchPool.Invoke();
            })
            .AddTo(gameObject);
    }
}
