using System;

namespace BrileLia
{
    /// <summary>
    /// Base of a class that frees its resources in <see cref="Dispose(bool)"/>
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Disposes the object, if any, and sets the reference to null
        /// </summary>
        public static void Dispose<T>(ref T obj) where T : class, IDisposable
        {
            obj?.Dispose();
            obj = null;
        }
    }
}
