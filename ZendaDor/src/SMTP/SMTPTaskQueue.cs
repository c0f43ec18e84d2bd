using System;
using System.Collections;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// A thread-safe queue of SMTPTask objects.
	/// </summary>
	public class SMTPTaskQueue
	{
		private Queue queue = new Queue();

		public int Count
		{
			get
			{
				lock(queue)
				{
					return queue.Count;
				}
			}
		}

		public void Enqueue(SMTPTask task)
		{
			lock(queue)
			{
				queue.Enqueue(task);
			}
		}

		public SMTPTask Dequeue()
		{
			lock(queue)
			{
				return (SMTPTask)queue.Dequeue();
			}
		}

		public void Clear()
		{
			lock(queue)
			{
				queue.Clear();
			}
		}
	}
}
