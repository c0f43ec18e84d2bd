using System;
using System.Collections;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// This is a ArrayList strongly typed collection
	/// It stores multiple SMTPTask objects
	/// </summary>
	[Serializable]
	public class SMTPTasks : ArrayList
	{	
		#region Public methods

		/// <summary>
		/// The cast throws if a non-SMTPTask item was added through the base ArrayList methods.
		/// </summary>
		public SMTPTask this[Int32 i]
		{
			get { return ((SMTPTask) base[i]); }
			set { base[i] = value; }
		}
		
		public void Add(SMTPTask smtpTask)
		{
			lock(this)
			{
				base.Add(smtpTask);
			}
		}
		
		public void Remove(SMTPTask smtpTask)
		{	
			lock(this)
			{
				base.Remove(smtpTask);
			}
		}

		/// <summary>
		/// Reads without taking the lock, so it can run while another thread adds or removes.
		/// </summary>
		public Boolean Contains(SMTPTask smtpTask)
		{
			return base.Contains(smtpTask);
		}
		
		public void Clear()
		{
			lock(this)
			{
				base.Clear();
			}
		}

		#endregion
	}
}
