/*
 * Result and Result<T> report an operation's outcome as a Success flag and an Exception instead of
 * throwing. Their constructors are not public, so callers build instances through the static Ok
 * and Fail methods.
 */
using System;

namespace valvivex.CareMap.Presentation
{
    public class Result
    {
        public bool Success { get; private set; }

        public Exception Error { get; private set; }

        protected Result(bool success, Exception error)
        {
            Success = success;
            Error = error;
        }

        public static Result Fail(Exception exception)
        {
            return new Result(false, exception);
        }

        public static Result<T> Fail<T>(Exception exception)
        {
            // A failed typed result carries default(T), such as null for a reference type or 0 for
            // int.
            return new Result<T>(default(T), false, exception);
        }

        public static Result Ok()
        {
            return new Result(true, null);
        }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T>(value, true, null);
        }
    }

    public class Result<T> : Result
    {
        public T Value { get; private set; }

        protected internal Result(T value, bool success, Exception exception)
            : base(success, exception)
        {
            Value = value;
        }
    }
}
