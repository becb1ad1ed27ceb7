// Stand-in for UniTask (Cysharp.Threading.Tasks). Everything runs on the one thread that steps the
// engine: a wait is checked once a frame by Engine.Step and its continuation runs inline in that frame.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// One run of an async method or wait: whether it is done, its error, and what waits on it.
    /// </summary>
    internal sealed class Promise
    {
        private Action continuation;

        public bool IsDone { get; private set; }
        public Exception Error { get; private set; }

        public void Complete(Exception error)
        {
            IsDone = true;
            Error = error;
            var next = continuation;
            continuation = null;
            next?.Invoke();
        }

        public void OnCompleted(Action next)
        {
            if (IsDone)
                next();
            else
                continuation += next;
        }

        /// <summary>
        /// An error is reported, never lost.
        /// </summary>
        public void Forget() => OnCompleted(() =>
        {
            if (Error != null)
                Debug.LogError(Error);
        });
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Promise promise;

        internal UniTask(Promise promise) => this.promise = promise;

        public Awaiter GetAwaiter() => new(promise);

        public void Forget() => promise.Forget();

        public static UniTask WaitUntil(Func<bool> predicate)
        {
            var promise = new Promise();
            Engine.Waits.Add(() =>
            {
                if (!predicate())
                    return false;
                promise.Complete(null);
                return true;
            });
            return new UniTask(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly Promise promise;

            internal Awaiter(Promise promise) => this.promise = promise;

            public bool IsCompleted => promise.IsDone;

            public void GetResult()
            {
                if (promise.Error != null)
                    ExceptionDispatchInfo.Throw(promise.Error);
            }

            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(UniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        private readonly Promise promise;

        internal UniTaskVoid(Promise promise) => this.promise = promise;

        public void Forget() => promise.Forget();
    }

    public sealed class UniTaskMethodBuilder
    {
        internal readonly Promise Promise = new();
        private Action moveNext;

        public static UniTaskMethodBuilder Create() => new();

        public UniTask Task => new(Promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => Promise.Complete(null);

        public void SetException(Exception exception) => Promise.Complete(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            // The first await boxes the state machine; every later step runs on that box.
            moveNext ??= ((IAsyncStateMachine)stateMachine).MoveNext;
            awaiter.OnCompleted(moveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    /// <summary>
    /// The same steps as UniTaskMethodBuilder: the compiler asks the builder type itself for each one.
    /// </summary>
    public sealed class UniTaskVoidMethodBuilder
    {
        private readonly UniTaskMethodBuilder builder = new();

        public static UniTaskVoidMethodBuilder Create() => new();

        public UniTaskVoid Task => new(builder.Promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => builder.SetResult();

        public void SetException(Exception exception) => builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    public static class UnityAsyncExtensions
    {
        /// <summary>
        /// Even an operation that is already done suspends until the next Engine.Step checks the
        /// wait, unlike UniTask, whose awaiter counts a finished operation as complete at once.
        /// </summary>
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation asyncOperation) =>
            UniTask.WaitUntil(() => asyncOperation.isDone).GetAwaiter();
    }
}
