/*
 * Runs an address verification pass on a background thread. Start resets the counters, sets up the
 * shared DirectMailer and launches Run, which walks the recipient source record by record. Each
 * address is settled locally when it is malformed, was checked recently, sits on a cached dead or
 * blocked domain, or is covered by a domain rule; any other address is queued as an SMTP task.
 * CheckVerified drains replies from DirectMailer.Processed, turns them into results and feeds the
 * domain caches, and Update writes each result back to the source and the counters. Stop changes
 * State, which both loops in Run check.
 */
namespace Verifier
{
	using System;
	using System.Collections;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using ZendaDor.SMTP;
	using Common;
	using FEV;

	[Serializable]
	public class Conveyer
	{
		/// <summary>
		/// Written into the SMTPServer column for results settled locally, with sJustBlocked or
		/// sDoesntExist as the reply text.
		/// </summary>
		const string sRule = "Rule";
		const string sJustBlocked = "Just blocked";
		const string sDoesntExist = "Just does not exist";

		public SendingManager SendMgr = new SendingManager();
		public RecipientsSource source = null;
		public ConveyerState State;
		/// <summary>
		/// Tasks queued but not yet answered; Wait, EvaluationExceed and the final drain loop read
		/// its count, and additions and removals are made under lock(tasks).
		/// </summary>
		public SMTPTasks tasks = new SMTPTasks();
		public DateTime StartTime = new DateTime();
		public DateTime StopTime = new DateTime();
		bool SharewareStop = false;
		public Thread thread = null;
		public delegate void delegateFinished();
		public delegateFinished Finished = null;
		/// <summary>
		/// Domains whose replies mapped to result 6 or 13, filled in CheckVerified; Start doesn't
		/// clear them, so they carry over into later runs of the same Conveyer.
		/// </summary>
		Hashtable NotExistsDomains = new Hashtable();
		Hashtable BlockedDomains = new Hashtable();
		const string sEnqueued = "Enqueued";
		const string sSendingError = "Sending error";

		public bool Busy
		{
			get
			{
				return (thread != null && thread.IsAlive);
			}
		}

		/// <summary>
		/// Shows the connection test dialog modally only when the setting asks for it, and logs its
		/// text; only a Cancel result makes the caller refuse to start.
		/// </summary>
		public bool CheckConnection()
		{
			if(AppState.Settings.SMTPSettings.CheckConnection)
			{
				TestDlg dlg = new TestDlg();
				dlg.Open(AppState.Settings.SMTPSettings);
				dlg.StartTest();
				DialogResult result = dlg.ShowDialog(AppState.MainForm);
				AppState.Log.Add("Test", "Test Result", dlg.textBox.Text);
				dlg.Dispose();
				if(result == DialogResult.Cancel)
					return(false);
			}
			return(true);
		}

		/// <summary>
		/// Starts a run over a text source, as the Start buttons of the source lists do; false, with
		/// nothing started, while a run is still going or when the connection check is cancelled.
		/// The source is set before the check, so it stays in place even when nothing starts.
		/// finished is added to Finished only when the run starts.
		/// </summary>
		public bool Start(TextSource textSource, delegateFinished finished)
		{
			if(Busy)
				return false;
			RecipientsSource recipientsSource = new RecipientsSource();
			recipientsSource.Type = RecipientsSourceType.Text;
			recipientsSource.TextSource = textSource;
			source = recipientsSource;
			if(!CheckConnection())
				return false;
			Finished += finished;
			Start();
			return true;
		}

		/// <summary>
		/// Needs source set first, since it reads source.GetCount(); it resets the counters and
		/// pending tasks, then runs Run on a background thread so that thread doesn't keep the
		/// process alive.
		/// </summary>
		public void Start()
		{
			StartTime = System.DateTime.Now;

			SendMgr = new SendingManager();
			SendMgr.CountTotal = source.GetCount();
			SharewareStop = false;
			tasks.Clear();
	
			AppState.DirectMailer.Setup(AppState.Settings.SMTPSettings);	
			AppState.DirectMailer.Start();

			AppState.Log.Add(
				"Verification",
				String.Format("Start verification of {0}.", source.Name),
				String.Format("Total Addresses: {0}\r\n",SendMgr.CountTotal)
				);
		
			thread = new Thread(new ThreadStart(Run));
			thread.Name = "Conveyer";
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Run sees the new State in both of its loops and goes on to close the source and raise
		/// Finished.
		/// </summary>
		public void Stop()
		{
			StopTime = System.DateTime.Now;
			State = ConveyerState.Stopped;
			AppState.DirectMailer.Stop();
			lock(tasks)
				tasks.Clear();
		}

		private void Run()
		{
			try
			{
				State = ConveyerState.Working;

				source.Open();

				// EvaluationExceed is checked before each record, so a trial run stops at its
				// limit even with records left.
				while(source.MoveNext() && !EvaluationExceed())
				{
					if(State == ConveyerState.Working)
					{
						try
						{
							string to = Convert.ToString(source.Fields["Email"].Value);
							// Addresses failing the format check get result 3 and never reach
							// SMTP.
							if(!EmailTools.IsEmail(to))
							{
								Update(to, AppState.SendingResults[3], String.Empty, String.Empty, String.Empty);
								continue;
							}

							try
							{
								// Recency skip: for a record with Code 1, a Date 10 days ago and a
								// 30-day good window, 10 < 30, so the address is only counted as
								// good and nothing is written back. Any failure here, such as Date
								// not holding a DateTime, is swallowed and the address is checked
								// as usual.
								if(AppState.Settings.DontCheckGoodEmailsWithin || AppState.Settings.DontCheckBadEmailsWithin)
								{
									MemField mfCode = source.Fields["Code"];
									if(mfCode!=null)
									{
										int code = Convert.ToInt32(mfCode.Value);

										MemField mfDate = source.Fields["Date"];
										if(mfDate!=null)
										{
											DateTime dt = (DateTime)mfDate.Value;
											if(AppState.Settings.DontCheckGoodEmailsWithin && code == 1)
											{
												if(DateTime.Now < dt.AddDays(AppState.Settings.DontCheckGoodEmailsWithinDays))
												{
													SendMgr.Add(1);
													continue;
												}
											}
											else if(AppState.Settings.DontCheckBadEmailsWithin && code > 1)
											{
												if(DateTime.Now < dt.AddDays(AppState.Settings.DontCheckBadEmailsWithinDays))
												{
													SendMgr.Add(2);
													continue;
												}
											}
										}
									}
								}
							}
							catch(Exception){}
							
							string domain = EmailTools.GetDomain(to);

							try
							{
								// Domains already seen as non-existent or blocked in this Conveyer
								// get the cached result without a new connection; the blocked
								// cache is consulted only when SkipJustBlocked is set.
								if(NotExistsDomains[domain] != null)
								{
									Common.SendingResult result = AppState.SendingResults[6];
									Update(to, result, sRule, sDoesntExist, String.Empty);
									continue;
								}

								if(AppState.Settings.SkipJustBlocked)
									if(BlockedDomains[domain] != null)
									{
										Common.SendingResult result = AppState.SendingResults[13];
										Update(to, result, sRule, sJustBlocked, String.Empty);
										continue;
									}

								// Rules match on the exact domain; MarkGood settles the address as
								// result 1, and MarkBad as result 2 under the name Marked as Bad.
								DomainRule domainRule = AppState.DomainRules[domain];
								if(domainRule != null)
								{
									SendingResult result = null;
									if(domainRule.Action == DomainAction.MarkGood)
										result = AppState.SendingResults[1];
									else if(domainRule.Action == DomainAction.MarkBad)
									{
										result = AppState.SendingResults[2];
										result.Name = "Marked as Bad";
									}
									Update(to, result, sRule, domainRule.ActionName, String.Empty);
									continue;
								}
							}
							catch(Exception){}

							// StartVerify queues the task, and Wait then blocks until the pending
							// count drops below the limit.
							StartVerify(to);
							Wait();
						}
						catch(Exception ex)
						{
							ExMgr.Alert(ex);
						}
					}
					else
						break;
				}

				// After the source is exhausted, polls once a second until every queued reply is
				// recorded, or until Stop.
				while(tasks.Count > 0 && State == ConveyerState.Working)
				{
					Thread.Sleep(1000);
					CheckVerified();
				}

				// SharewareStop is set only by EvaluationExceed.
				if(SharewareStop)
					Dialogs.Information(AppState.MainForm, "Free edition of the tool verify only first 100 addresses.\r\nPlease register the product for the full functionality.");

				source.Close();

				// A Stopped state is left as it is, so a stopped run stays distinguishable from a
				// finished one.
				if(State == ConveyerState.Working)
					State = ConveyerState.Finished;
				StopTime = System.DateTime.Now;

				string message = String.Format("Complete verification of {0}.", source.Name);
				StringBuilder details = new StringBuilder();
				details.AppendFormat("Verification Time: {0}\r\n", (StopTime - StartTime).ToString());
				details.AppendFormat("Verification Result:\r\n");
				details.AppendFormat("Total Addresses: {0}\r\n", SendMgr.CountTotal);
				details.AppendFormat("  New(unverified): {0}\r\n", SendMgr.statescnt[0]);
				details.AppendFormat("  Good: {0}\r\n", SendMgr.CountOK);
				details.AppendFormat("  Bad: {0}\r\n", SendMgr.CountFailed);
				// statescnt is indexed by result code; codes from 2 upward are listed by name
				// under the Bad total, and only when non-zero.
				for(int i=2;i<SendMgr.statescnt.Length;i++)
				{
					if(SendMgr.statescnt[i]>0)
						details.AppendFormat("    {0}:  {1}\r\n", AppState.SendingResults[i].Name, SendMgr.statescnt[i]);
				}

				AppState.Log.Add("Verification", message, details.ToString());
			}
			catch(Exception ex)
			{
				string s = "Verification error";
				ExMgr.Error(s, ex);
				LogExeption(s, ex);
				// The source is closed here as well, because the normal path's Close is skipped
				// when an exception is thrown before it.
				source.Close();
			}
			finally
			{
				// Raised on the worker thread after success, Stop or failure, so handlers that
				// touch forms have to marshal to the UI thread themselves.
				if(Finished != null)
					Finished();
			}
		}

		/// <summary>
		/// Throttles the producer: with ThreadsCount 10, Run keeps at most 30 unanswered tasks,
		/// polling every 100 ms and draining replies in between.
		/// </summary>
		private void Wait()
		{
			CheckVerified();
			while(tasks.Count >= AppState.Settings.SMTPSettings.ThreadsCount * 3)
			{
				Thread.Sleep(100);
				CheckVerified();
			}
		}

		/// <summary>
		/// Moves each finished task out of the pending list and maps its reply code and lowercased
		/// message to a SendingResult; codes 6 and 13 also record the domain, so later addresses on
		/// it skip SMTP. An exception ends this pass, and tasks left in the queue wait for the next
		/// call.
		/// </summary>
		private void CheckVerified()
		{
			try 
			{
				while (AppState.DirectMailer.Processed.Count > 0) 
				{
					SMTPTask task = AppState.DirectMailer.Processed.Dequeue();
					lock(tasks)
						tasks.Remove(task);

					int intCode = task.Reply.IntCode;
					string sMessage = task.Reply.Message.ToLower();

					SendingResult result = AppState.SendingResults.Get(intCode, sMessage);

					string domain = EmailTools.GetDomain(task.Rcpt);
					if(result.Code == 6 && NotExistsDomains[domain] == null)
						NotExistsDomains.Add(domain, domain);
					if(result.Code ==	13 &&	BlockedDomains[domain] == null)
						BlockedDomains.Add(domain, domain);	

					Update(task.Rcpt, result, task.Sender.smtpHost, task.Reply.Message, task.Log.ToString());
				}
			} 
			catch (Exception ex) 
			{
				ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// Every result passes through here: the record, keyed on Email, is written back to the
		/// source, mirrored into the database grid unless visibility is disabled, and its code is
		/// counted in SendMgr.
		/// </summary>
		private void Update(string email, SendingResult result, string SMTPServer, string SMTPServerReply, string log)
		{
			Common.MemFields fields = new Common.MemFields();
			fields.IDFieldName = "Email";		
			fields.Add("Email", email);
			fields.Add("Date", System.DateTime.Now);
			fields.Add("Code", result.Code);				
			fields.Add("Result", result.Name);							
			fields.Add("Description", result.Description);
			fields.Add("SMTPServer", SMTPServer);
			fields.Add("SMTPServerReply", SMTPServerReply);
			fields.Add("Log", log);

			if(!AppState.Settings.DisableVisibility)
			{
				if(source.Type == RecipientsSourceType.Database)
					AppState.MainForm.dbSourceBox.emailBox.Update(fields);
			}

			source.Update(fields);
			SendMgr.Add(result.Code);
		}

		/// <summary>
		/// Counts queued plus processed addresses, so with 95 processed and 5 queued, a trial run
		/// stops at 100.
		/// </summary>
		private bool EvaluationExceed()
		{
			if(tasks.Count + SendMgr.CountProcessed >= 100 && AppState.Registration.IsTrial)
			{
				SharewareStop = true;
				return(true);
			}

			return(false);
		}

		/// <summary>
		/// The task is registered in tasks before DirectMailer receives it; the pending count it
		/// adds is what Wait and EvaluationExceed read.
		/// </summary>
		private void StartVerify(string to)
		{
			SMTPTask task = new SMTPTask();
			task.From = AppState.Settings.SMTPSettings.MailFROM;
			task.DomainForHELO = AppState.Settings.SMTPSettings.DomainForHELO;
			task.Rcpt = to;
			task.Message = String.Empty;

			lock(tasks)
				tasks.Add(task);

			task.Status = sEnqueued;
			AppState.DirectMailer.AddTask(task);
		}

		private string GetCampaignInfo()
		{
			return(string.Format("Sending campaign '{0}' message '{1}'", string.Empty, 0));
		}

		private void LogExeption(string errmsg, Exception ex)
		{
			string details = ex.ToString() + "\r\n" + GetCampaignInfo();
			AppState.Log.Add(sSendingError, errmsg, details);
		}
	}
}
