using System;
using System.Threading;
using Xamarin.Forms;

namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// A one-shot or repeating timer on Device.StartTimer. Its callback always runs on the main
    /// thread.
    /// </summary>
    public class LRTimer
    {
        public LRTimerState State { get; private set; }
        public bool Is_loop_in_timer { get; set; }

        TimeSpan _time_span;
        Action _callback;
        CancellationTokenSource _cancellation;

        public LRTimer()
        {
            // Each run captures the current token source, and Stop swaps in a new one so a later
            // Start is not cancelled.
            _cancellation = new CancellationTokenSource();

            Is_loop_in_timer = false;
            State = LRTimerState.NONE;
        }

        /// <summary>
        /// 타이머를 설정하고 즉시 실행합니다.
        /// </summary>
        public void SetAndStartTimerBySecond(double time_second, Action callback, bool is_loop = false)
        {
            // SetTimer must come first, because Start does nothing in the NONE state.
            SetTimer(TimeSpan.FromSeconds(time_second), callback, is_loop);
            Start();
        }

        /// <summary>
        /// 타이머의 데이터를 설정합니다. 타이머를 구동하지는 않습니다.
        /// </summary>
        public void SetTimer(TimeSpan time_span, Action callback, bool is_loop = false)
        {
            // Calling SetTimer while a run is active stops the earlier run, then replaces the
            // interval and callback.
            Stop();
            State = LRTimerState.SET;

            this._time_span = time_span;
            this._callback = callback;
            Is_loop_in_timer = is_loop;
        }

        /// <summary>
        /// 설정한 값을 기반으로 타이머를 구동합니다.
        /// </summary>
        public void Start()
        {
            // Start needs a callback and the SET or STOP state. It does nothing while already
            // running, so no second run is scheduled.
            if (null == _callback)
            {
                return;
            }
            else if (LRTimerState.NONE == State
                || LRTimerState.START == State)
            {
                return;
            }

            State = LRTimerState.START;
            // The captured source belongs to this run only, so a Stop followed by a new Start
            // cannot revive it.
            var cts = _cancellation;
            Device.StartTimer(_time_span, () =>
            {
                // A cancel is noticed only at the next tick, so after Stop the Device timer lives
                // for up to one more interval without firing the callback. A run started since then
                // keeps its state.
                if (cts.IsCancellationRequested)
                {
                    if (LRTimerState.STOP == State)
                    {
                        State = LRTimerState.CANCEL;
                    }
                    return false;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    this._callback();
                });

                if (false == Is_loop_in_timer)
                {
                    State = LRTimerState.STOP;
                }

                // Returning true keeps Device.StartTimer repeating. Returning false ends the run
                // after one call.
                return Is_loop_in_timer;
            });
        }

        /// <summary>
        /// 현재 실행중인 타이머를 종료합니다.
        /// </summary>
        public void Stop()
        {
            if (null == _callback)
            {
                return;
            }
            else if (LRTimerState.NONE == State
                || LRTimerState.STOP == State 
                || LRTimerState.CANCEL == State)
            {
                return;
            }

            // The swap means a concurrent Start picks up the fresh source, and only the old run is
            // cancelled.
            var old = Interlocked.Exchange(ref _cancellation, new CancellationTokenSource());
            old?.Cancel();
            State = LRTimerState.STOP;
        }
    }
}
