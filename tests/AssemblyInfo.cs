using Xunit;

// The views share one UI thread's message queue and the saved settings, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
