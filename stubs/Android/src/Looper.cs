// Stand-in for the Android main thread: one looper thread that is the SynchronizationContext for
// lifecycle calls, input, RunOnUiThread and posted work, so async void and Progress<T> behave as on a phone.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.Testing
{
	internal sealed class UiThread : SynchronizationContext
	{
		internal static readonly UiThread Instance = new UiThread();
		readonly Queue<Action> _queue = new Queue<Action>();
		readonly Thread _thread;
		int _asyncOps;
		internal volatile bool Running;
		internal long Ticks; // bumps on every post and every finished item
		internal readonly List<Exception> Crashes = new List<Exception>();

		UiThread()
		{
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		internal static bool IsCurrent => Thread.CurrentThread == Instance._thread;
		internal int AsyncOps => Volatile.Read(ref _asyncOps);
		internal int Pending { get { lock (_queue) return _queue.Count; } }

		void Loop()
		{
			SetSynchronizationContext(this);
			while (true)
			{
				Action a;
				lock (_queue)
				{
					while (_queue.Count == 0) Monitor.Wait(_queue);
					a = _queue.Dequeue();
					Running = true;
				}
				try { a(); }
				catch (Exception e)
				{
					lock (Crashes) Crashes.Add(e);
					Console.Error.WriteLine("[main] uncaught: " + e);
				}
				finally { Running = false; Interlocked.Increment(ref Ticks); }
			}
		}

		internal void Enqueue(Action a)
		{
			lock (_queue) { _queue.Enqueue(a); Interlocked.Increment(ref Ticks); Monitor.Pulse(_queue); }
		}

		/// <summary>Runs f on the looper and waits for it; inline when already there. Exceptions come back to the caller.</summary>
		internal T Invoke<T>(Func<T> f)
		{
			if (IsCurrent) return f();
			T result = default; Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Enqueue(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
				if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("The main thread is blocked.");
			}
			if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
			return result;
		}

		internal void Invoke(Action a) => Invoke<object>(() => { a(); return null; });
		internal static void Run(Action a) { if (IsCurrent) a(); else Instance.Enqueue(a); }

		public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
		public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
		public override void OperationStarted() => Interlocked.Increment(ref _asyncOps);
		public override void OperationCompleted() => Interlocked.Decrement(ref _asyncOps);
		public override SynchronizationContext CreateCopy() => this;
	}
}
