using Xunit;

// Tests share the X display, the serial devices and the registry records, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
