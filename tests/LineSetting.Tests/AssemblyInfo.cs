using Xunit;

// 测试共用替身数据库和服务端，按顺序运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
