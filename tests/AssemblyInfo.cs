// The serial links under test hold the port and a reading thread each: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
