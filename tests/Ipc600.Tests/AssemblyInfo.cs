// the program's message queues, loader and loggers are static: tests run one at a time
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
