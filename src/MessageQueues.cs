/*
 * Provides five blocking FIFO mailboxes, numbered 1 to 5, that let threads hand messages to each
 * other. All state is static, so every new MessageQueues(), including the one MotorController
 * creates for each call, works on the same queues and owner list. A consumer first calls
 * AssignThreadQueue, which creates its queue, then blocks in DequeueMessage. Producers call
 * EnqueueMessage, which wakes the waiting consumer through that queue's lock object.
 * LoadThreadEntries must run before AssignThreadQueue or ResetQueueOwner can record owners.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Ipc600;

internal class MessageQueues
{
    /// <summary>
    /// Pairs a queue id with the managed thread id that claimed it; an owner of 0 means no thread
    /// holds the queue.
    /// </summary>
    public struct ThreadEntry
    {
        private int ownerThreadId;

        private int queueId;

        public int OwnerThreadId
        {
            get { return ownerThreadId; }
            set { this.ownerThreadId = value; }
        }

        public int QueueId
        {
            get { return queueId; }
            set { this.queueId = value; }
        }
    }

    /// <summary>
    /// Guards th_list in AssignThreadQueue and ResetQueueOwner; queue contents use the separate
    /// per-queue locks below.
    /// </summary>
    private static readonly object listLock = new object();

    /// <summary>
    /// Each of these five objects is both the lock and the Monitor signal for the queue with the
    /// same number, so traffic on one queue never blocks another.
    /// </summary>
    private static readonly object lockMsgTh1 = new object();

    private static readonly object lockMsgTh2 = new object();

    private static readonly object lockMsgTh3 = new object();

    private static readonly object lockMsgTh4 = new object();

    private static readonly object lockMsgTh5 = new object();

    /// <summary>
    /// Null until AssignThreadQueue runs for the matching id, so enqueueing or dequeueing on that
    /// id must come after it.
    /// </summary>
    private static Queue msgQueue1;

    private static Queue msgQueue2;

    private static Queue msgQueue3;

    private static Queue msgQueue4;

    private static Queue msgQueue5;

    /// <summary>
    /// Owner table built by LoadThreadEntries; null before that call.
    /// </summary>
    private static List<ThreadEntry> th_list;

    private static Queue MsgQueue1
    {
        get { return msgQueue1; }
        set { msgQueue1 = value; }
    }

    private static Queue MsgQueue2
    {
        get { return msgQueue2; }
        set { msgQueue2 = value; }
    }

    private static Queue MsgQueue3
    {
        get { return msgQueue3; }
        set { msgQueue3 = value; }
    }

    private static Queue MsgQueue4
    {
        get { return msgQueue4; }
        set { msgQueue4 = value; }
    }

    private static Queue MsgQueue5
    {
        get { return msgQueue5; }
        set { msgQueue5 = value; }
    }

    /// <summary>
    /// Replaces the owner table with one unowned entry per id, in the given order; duplicate ids
    /// give duplicate entries and earlier owners are forgotten.
    /// </summary>
    public void LoadThreadEntries(List<int> queue_ids)
    {
        th_list = new List<ThreadEntry>();
        // ThreadEntry is a struct, so each Add stores a copy and reusing one variable across
        // iterations does not link the entries.
        ThreadEntry entry = default(ThreadEntry);
        foreach (int current in queue_ids)
        {
            entry.QueueId = current;
            entry.OwnerThreadId = 0;
            th_list.Add(entry);
        }
    }

    /// <summary>
    /// Records th_id as owner of the first entry with queue_id, then gives that queue a fresh empty
    /// Queue, dropping anything still pending in it. Returns true even when queue_id is not in the
    /// table or lies outside 1 to 5, in which case no queue is created. Returns false only when an
    /// exception is swallowed, for example when LoadThreadEntries never ran.
    /// </summary>
    public bool AssignThreadQueue(int th_id, int queue_id)
    {
        lock (listLock)
        {
            bool result = false;
            try
            {
                for (int num = 0; num < th_list.Count; num++)
                {
                    if (th_list[num].QueueId == queue_id)
                    {
                        // The list indexer returns a copy of the struct, so the entry is changed
                        // locally and written back; assigning th_list[num].OwnerThreadId directly
                        // would not compile.
                        ThreadEntry value = th_list[num];
                        value.OwnerThreadId = th_id;
                        th_list[num] = value;
                        break;
                    }
                }

                switch (queue_id)
                {
                    case 1:
                        MsgQueue1 = new Queue();
                        break;
                    case 2:
                        MsgQueue2 = new Queue();
                        break;
                    case 3:
                        MsgQueue3 = new Queue();
                        break;
                    case 4:
                        MsgQueue4 = new Queue();
                        break;
                    case 5:
                        MsgQueue5 = new Queue();
                        break;
                }
                result = true;
            }
            catch
            {
            }

            return result;
        }
    }

    /// <summary>
    /// Clears ownership of only the first entry owned by th_id; the queue itself and any messages
    /// in it are left in place.
    /// </summary>
    public void ResetQueueOwner(int th_id)
    {
        lock (listLock)
        {
            try
            {
                for (int i = 0; i < th_list.Count; i++)
                {
                    if (th_list[i].OwnerThreadId == th_id)
                    {
                        ThreadEntry value = th_list[i];
                        value.OwnerThreadId = 0;
                        th_list[i] = value;
                        break;
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Adds objMsg to the numbered queue and pulses one waiter on that queue's lock; ids outside 1
    /// to 5 are ignored without error.
    /// </summary>
    public void EnqueueMessage(object objMsg, int queue_id)
    {
        switch (queue_id)
        {
            case 1:
                lock (lockMsgTh1)
                {
                    if (lockMsgTh1 != null)
                    {
                        MsgQueue1.Enqueue(objMsg);
                        // Pulse has to be called while holding the lock; the woken consumer
                        // resumes only after this lock block is left.
                        Monitor.Pulse(lockMsgTh1);
                    }

                    break;
                }

            case 2:
                lock (lockMsgTh2)
                {
                    if (lockMsgTh2 != null)
                    {
                        MsgQueue2.Enqueue(objMsg);
                        Monitor.Pulse(lockMsgTh2);
                    }

                    break;
                }

            case 3:
                lock (lockMsgTh3)
                {
                    if (lockMsgTh3 != null)
                    {
                        MsgQueue3.Enqueue(objMsg);
                        Monitor.Pulse(lockMsgTh3);
                    }

                    break;
                }

            case 4:
                lock (lockMsgTh4)
                {
                    if (lockMsgTh4 != null)
                    {
                        MsgQueue4.Enqueue(objMsg);
                        Monitor.Pulse(lockMsgTh4);
                    }

                    break;
                }

            case 5:
                lock (lockMsgTh5)
                {
                    if (lockMsgTh5 != null)
                    {
                        MsgQueue5.Enqueue(objMsg);
                        Monitor.Pulse(lockMsgTh5);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Blocks until the numbered queue holds a message, then removes and returns the oldest one.
    /// Ids outside 1 to 5 return null at once without waiting.
    /// </summary>
    public object DequeueMessage(int queue_id)
    {
        object result;
        switch (queue_id)
        {
            case 1:
                lock (lockMsgTh1)
                {
                    // Monitor.Wait releases the lock while waiting and takes it back on wake; the
                    // while loop rechecks Count so Dequeue is never called on an empty queue.
                    while (MsgQueue1.Count == 0)
                    {
                        Monitor.Wait(lockMsgTh1);
                    }

                    result = MsgQueue1.Dequeue();
                    return result;
                }

            case 2:
                lock (lockMsgTh2)
                {
                    while (MsgQueue2.Count == 0)
                    {
                        Monitor.Wait(lockMsgTh2);
                    }

                    result = MsgQueue2.Dequeue();
                    return result;
                }

            case 3:
                lock (lockMsgTh3)
                {
                    while (MsgQueue3.Count == 0)
                    {
                        Monitor.Wait(lockMsgTh3);
                    }

                    result = MsgQueue3.Dequeue();
                    return result;
                }

            case 4:
                lock (lockMsgTh4)
                {
                    while (MsgQueue4.Count == 0)
                    {
                        Monitor.Wait(lockMsgTh4);
                    }

                    result = MsgQueue4.Dequeue();
                    return result;
                }

            case 5:
                lock (lockMsgTh5)
                {
                    while (MsgQueue5.Count == 0)
                    {
                        Monitor.Wait(lockMsgTh5);
                    }

                    result = MsgQueue5.Dequeue();
                    return result;
                }

            default:
                result = null;
                break;
        }

        return result;
    }
}
