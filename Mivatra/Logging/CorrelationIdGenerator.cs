/*
 * Builds correlation ids from a fixed prefix plus a four-character random suffix, and no instance
 * hands out the same suffix twice. A one-slot semaphore lets only one caller at a time check and
 * update the shared set of issued suffixes. The generator owns that semaphore, so disposing the
 * generator releases it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Mivatra.Text;

namespace Mivatra.Logging
{
    internal class CorrelationIdGenerator : ICorrelationIdGenerator, IDisposable
    {
        private readonly string generatorId;
        private readonly IRandomStringGenerator randomStringGenerator;
        /// <summary>
        /// Holds every suffix this instance has issued; nothing removes entries, so uniqueness
        /// holds for the instance's whole lifetime.
        /// </summary>
        private readonly HashSet<string> generatedIds;
        private readonly SemaphoreSlim semaphore;

        public CorrelationIdGenerator(string generatorId, IRandomStringGenerator randomStringGenerator)
        {
            this.generatorId = generatorId.AsNullIfEmptyOrWhiteSpace() ?? throw new ArgumentException($"{nameof(generatorId)} cannot be null or whitespace", nameof(generatorId));
            this.randomStringGenerator = randomStringGenerator ?? throw new ArgumentNullException(nameof(randomStringGenerator));

            generatedIds = new HashSet<string>();
            semaphore = new SemaphoreSlim(1, 1);
        }

        public void Dispose()
        {
            semaphore.Dispose();
        }

        public async Task<string> GenerateCorrelationIdAsync(CancellationToken cancellationToken)
        {
            // If cancellation fires while waiting, the call throws here, before the try block, so
            // Release is not called for a slot that was never taken.
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                string id;
                do
                {
                    id = randomStringGenerator.GenerateRandomString(4);
                } while (generatedIds.Contains(id));

                generatedIds.Add(id);

                // For example, prefix "AB" and suffix "K3Z9" give "ABK3Z9".
                return $"{generatorId}{id}";
            }
            finally
            {
                semaphore.Release();
            }
        }
    }
}
