using System;

namespace FontManager.Helper
{
    /// <summary>
    /// Chaining extensions.
    /// </summary>
    internal static class ObjectExtensions
    {
        /// <summary>
        /// Performs the action on the object and returns the object, e.g. to chain set-ups.
        /// </summary>
        public static T With<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }

        /// <summary>
        /// Returns the function's result for the object.
        /// </summary>
        public static T With<T>(this T obj, Func<T, T> func)
        {
            return func(obj);
        }
    }
}
