using Ipc600;
using Xunit;

public class MessageQueuesTests
{
    [Fact]
    public void EachQueueDeliversItsOwnMessagesInOrder()
    {
        MessageQueues queues = new MessageQueues();
        queues.LoadThreadEntries(new System.Collections.Generic.List<int> { 1, 2, 3, 4, 5 });
        for (int q = 1; q <= 5; q++)
            queues.AssignThreadQueue(100 + q, q);

        for (int q = 1; q <= 5; q++)
        {
            queues.EnqueueMessage(new ThMessage { id_message = q * 10 }, q);
            queues.EnqueueMessage(new ThMessage { id_message = q * 10 + 1 }, q);
        }

        for (int q = 1; q <= 5; q++)
        {
            Assert.Equal(q * 10, ((ThMessage)queues.DequeueMessage(q)).id_message);
            Assert.Equal(q * 10 + 1, ((ThMessage)queues.DequeueMessage(q)).id_message);
        }
        Assert.Null(queues.DequeueMessage(6));
    }
}
