using System;
using System.Collections.Generic;
using System.Threading;

// Queue of tasks for producer-consumer thread labor
public class ProducerConsumerQueue
{
    /// <summary>
    /// The two queues have separate locks, so general tasks and command batches never block each
    /// other.
    /// </summary>
    ReaderWriterLock tasksGeneralLock = new ReaderWriterLock();
    ReaderWriterLock tasksCommandsLock = new ReaderWriterLock();

    private List<GeneralParameterlessQueueItem> tasksGeneral_Internal = new List<GeneralParameterlessQueueItem>();
    private List<RequestAICommandsQueueItem> tasksCommands_Internal = new List<RequestAICommandsQueueItem>();

    /// <summary>
    /// Locks general tasks for reading or writing and returns the general task list.
    /// </summary>
    private List<GeneralParameterlessQueueItem> AcquireTasksGeneral(bool IsForWrite, int MillisecondsTimeout)
    {
        // MillisecondsTimeout is passed to the lock as is; if the lock is not obtained in time,
        // ReaderWriterLock throws instead of returning, so callers never receive the list without
        // holding the lock.
        if (IsForWrite)
            tasksGeneralLock.AcquireWriterLock(MillisecondsTimeout);
        else tasksGeneralLock.AcquireReaderLock(MillisecondsTimeout);

        return tasksGeneral_Internal;
    }

    /// <summary>
    /// Locks commands tasks for reading or writing and returns the commands task list.
    /// </summary>
    private List<RequestAICommandsQueueItem> AcquireTasksCommands(bool IsForWrite, int MillisecondsTimeout)
    {
        if (IsForWrite)
            tasksCommandsLock.AcquireWriterLock(MillisecondsTimeout);
        else tasksCommandsLock.AcquireReaderLock(MillisecondsTimeout);

        return tasksCommands_Internal;
    }

    /// <summary>
    /// Releases general task lock
    /// </summary>
    private void ReleaseTasksGeneral(bool IsForWrite)
    {
        if (IsForWrite) tasksGeneralLock.ReleaseWriterLock();
        else tasksGeneralLock.ReleaseReaderLock();
    }

    /// <summary>
    /// Releases commands tasks lock
    /// </summary>
    private void ReleaseTasksCommands(bool IsForWrite)
    {
        if (IsForWrite) tasksCommandsLock.ReleaseWriterLock();
        else tasksCommandsLock.ReleaseReaderLock();
    }

    /// <summary>
    /// Adds a new task to the queue to be executed later.
    /// </summary>
    public void EnqueueGeneralTask(GeneralParameterlessQueueItem Task)
    {
        List<GeneralParameterlessQueueItem> tasksGeneral = null;

        // A producer waits for the lock while the consumer runs tasks, so no task is dropped.
        try
        {
            tasksGeneral = AcquireTasksGeneral(true, Timeout.Infinite);
        }
        catch
        {
        }

        // Null means the lock was not obtained, so nothing may be added and no release may follow.
        if (tasksGeneral != null)
        {
            tasksGeneral.Add(Task);
            ReleaseTasksGeneral(true);
        }
    }

    /// <summary>
    /// Adds a new task to the queue to be executed later.
    /// </summary>
    public void EnqueueCommandsTask(RequestAICommandsQueueItem Task)
    {
        List<RequestAICommandsQueueItem> tasksCommands = null;

        try
        {
            tasksCommands = AcquireTasksCommands(true, Timeout.Infinite);
        }
        catch
        {
        }

        if (tasksCommands != null)
        {
            tasksCommands.Add(Task);
            ReleaseTasksCommands(true);
        }
    }

    /// <summary>
    /// Performs all pending tasks (necessary callbacks).
    /// </summary>
    public void DoGeneralTasks()
    {
        List<GeneralParameterlessQueueItem> tasksGeneral = null;

        try
        {
            // A writer lock is taken even though the list is only read, because it is cleared
            // under the same lock. If another thread holds it, this pass is skipped and the tasks
            // wait for the next call.
            tasksGeneral = AcquireTasksGeneral(true, 1);
        }
        catch
        {
        }

        if (tasksGeneral != null)
        {
            GeneralParameterlessQueueItem task;
            int i = 0;

            try
            {
                for (; i < tasksGeneral.Count; i++)
                {
                    task = tasksGeneral[i];
                    // Tasks run while the writer lock is held, so each one runs on the calling thread
                    // and producers that try to enqueue meanwhile wait for it.
                    task.Execute();
                }
            }
            finally
            {
                // Removing under the lock that ran the tasks means only executed tasks are removed,
                // a task that threw among them; the lock is released even then.
                tasksGeneral.RemoveRange(0, Math.Min(i + 1, tasksGeneral.Count));
                ReleaseTasksGeneral(true);
            }
        }
    }

    /// <summary>
    /// Performs all pending commands tasks (necessary callbacks).
    /// </summary>
    public void DoCommandTasks()
    {
        List<RequestAICommandsQueueItem> tasksCommands = null;

        try
        {
            tasksCommands = AcquireTasksCommands(true, 1);
        }
        catch
        {
        }

        if (tasksCommands != null)
        {
            RequestAICommandsQueueItem task;
            int i = 0;

            try
            {
                for (; i < tasksCommands.Count; i++)
                {
                    task = tasksCommands[i];
                    task.Execute();
                }
            }
            finally
            {
                tasksCommands.RemoveRange(0, Math.Min(i + 1, tasksCommands.Count));
                ReleaseTasksCommands(true);
            }
        }
    }
}
