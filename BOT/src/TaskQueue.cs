/*
 * Keeps a single process-wide first-in, first-out queue of TaskInfo items, reached through
 * Instance. PushTask and PopTask lock on the instance with Monitor while they touch the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections;
using System.Threading;

namespace BOT
{
    public class TaskQueue
    {
        private static readonly TaskQueue _theOneandOnly = new TaskQueue();
        public static TaskQueue Instance { get { return _theOneandOnly; } }

        Queue<TaskInfo> queueTask = new Queue<TaskInfo>();

        private TaskQueue()
        {

        }

        public void PushTask(ref TaskInfo taskInfo)
        {
            Monitor.Enter(this);

            queueTask.Enqueue(taskInfo);
            Monitor.Exit(this);
        }

        // used to check if anything is present
        public bool HasTask()
        {
            bool bHasTask = false;
            
            // Reads the count without taking the lock.
            if (queueTask.Count > 0)
                bHasTask = true;

            return bHasTask;
        }

        public bool PopTask(ref TaskInfo taskInfo)
        {
            bool bSucceeded = false;
            Monitor.Enter(this);
            // An empty queue returns false and leaves taskInfo unchanged; otherwise the oldest
            // task is removed and returned.
            if (0 < queueTask.Count)
            {
                taskInfo = queueTask.Dequeue();
                bSucceeded = true;
            }
            Monitor.Exit(this);

            return bSucceeded;
        }
    }
}
