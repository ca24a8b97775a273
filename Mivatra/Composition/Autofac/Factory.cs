/*
 * Wraps a delegate as an IFactory implementation, with one class for each argument count from zero
 * to four. Each constructor rejects a null delegate, and Create passes its arguments to the stored
 * delegate and returns what it produces. When Autofac builds one of these as an open generic, it
 * can supply the Func parameter from its built-in delegate factories, so each Create call resolves
 * T from the container.
 */
using System;

namespace Mivatra.Composition.Autofac
{
    public class Factory<T> : IFactory<T>
    {
        private readonly Func<T> factoryFunc;

        public Factory(Func<T> factoryFunc)
        {
            // Checking here makes a missing delegate fail when the factory is built, not later on
            // the first Create.
            if (factoryFunc == null)
                throw new ArgumentNullException(nameof(factoryFunc));

            this.factoryFunc = factoryFunc;
        }

        public T Create() => factoryFunc();
    }

    /// <summary>
    /// In Autofac's parameterized Func delegates, each argument is matched by type to a constructor
    /// parameter of T.
    /// </summary>
    public class Factory<T, TArg> : IFactory<T, TArg>
    {
        private readonly Func<TArg, T> factoryFunc;

        public Factory(Func<TArg, T> factoryFunc)
        {
            if (factoryFunc == null)
                throw new ArgumentNullException(nameof(factoryFunc));

            this.factoryFunc = factoryFunc;
        }

        public T Create(TArg arg) => factoryFunc(arg);
    }

    public class Factory<T, TArg1, TArg2> : IFactory<T, TArg1, TArg2>
    {
        private readonly Func<TArg1, TArg2, T> factoryFunc;

        public Factory(Func<TArg1, TArg2, T> factoryFunc)
        {
            if (factoryFunc == null)
                throw new ArgumentNullException(nameof(factoryFunc));

            this.factoryFunc = factoryFunc;
        }

        public T Create(TArg1 arg1, TArg2 arg2) => factoryFunc(arg1, arg2);
    }

    public class Factory<T, TArg1, TArg2, TArg3> : IFactory<T, TArg1, TArg2, TArg3>
    {
        private readonly Func<TArg1, TArg2, TArg3, T> factoryFunc;

        public Factory(Func<TArg1, TArg2, TArg3, T> factoryFunc)
        {
            if (factoryFunc == null)
                throw new ArgumentNullException(nameof(factoryFunc));

            this.factoryFunc = factoryFunc;
        }

        public T Create(TArg1 arg1, TArg2 arg2, TArg3 arg3) => factoryFunc(arg1, arg2, arg3);
    }

    public class Factory<T, TArg1, TArg2, TArg3, TArg4> : IFactory<T, TArg1, TArg2, TArg3, TArg4>
    {
        private readonly Func<TArg1, TArg2, TArg3, TArg4, T> factoryFunc;

        public Factory(Func<TArg1, TArg2, TArg3, TArg4, T> factoryFunc)
        {
            if (factoryFunc == null)
                throw new ArgumentNullException(nameof(factoryFunc));

            this.factoryFunc = factoryFunc;
        }

        public T Create(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4) => factoryFunc(arg1, arg2, arg3, arg4);
    }
}
