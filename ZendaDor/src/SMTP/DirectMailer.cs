using System;
using System.Collections;
using System.Threading;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// Runs SMTPTasks on worker threads and hands them back, done, through Processed.
	/// </summary>
	public class DirectMailer
	{
		/// <summary>
		/// The finished tasks, in the order they finished.
		/// </summary>
		public SMTPTaskQueue Processed = new SMTPTaskQueue();

		private SMTPSettings settings = new SMTPSettings();
		private Queue pending = new Queue();
		private ArrayList workers = new ArrayList();
		private volatile bool stopping;

		public DirectMailer()
		{
		}

		public void Setup(SMTPSettings settings)
		{
			this.settings = settings;
		}

		/// <summary>
		/// Starts workers until ThreadsCount of them are alive; those already running are kept.
		/// </summary>
		public void Start()
		{
			lock(workers)
			{
				stopping = false;
				for(int i = workers.Count - 1; i >= 0; i--)
				{
					if(!((Thread)workers[i]).IsAlive)
						workers.RemoveAt(i);
				}
				while(workers.Count < settings.ThreadsCount)
				{
					Thread thread = new Thread(new ThreadStart(Work));
					thread.Name = "SMTP worker";
					thread.IsBackground = true;
					workers.Add(thread);
					thread.Start();
				}
			}
		}

		/// <summary>
		/// Ends the workers and drops the pending and the processed tasks.
		/// </summary>
		public void Stop()
		{
			lock(workers)
			{
				stopping = true;
				lock(pending)
				{
					pending.Clear();
					Monitor.PulseAll(pending);
				}
				foreach(Thread thread in workers)
				{
					if(!thread.Join(100))
						thread.Abort();
				}
				workers.Clear();
				Processed.Clear();
			}
		}

		public void AddTask(SMTPTask task)
		{
			lock(pending)
			{
				pending.Enqueue(task);
				Monitor.Pulse(pending);
			}
		}

		private void Work()
		{
			while(!stopping)
			{
				SMTPTask task = null;
				lock(pending)
				{
					if(pending.Count == 0)
						Monitor.Wait(pending, 1000);
					if(pending.Count > 0 && !stopping)
						task = (SMTPTask)pending.Dequeue();
				}
				if(task == null)
					continue;
				try
				{
					task.Sender = new SMTPSender(task, settings);
					task.Sender.Run();
				}
				catch(ThreadAbortException)
				{
					return;
				}
				catch(Exception e)
				{
					SMTPReply reply = new SMTPReply();
					reply.Message = e.Message;
					task.Reply = reply;
				}
				Processed.Enqueue(task);
			}
		}
	}
}
