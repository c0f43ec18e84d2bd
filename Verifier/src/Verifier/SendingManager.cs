namespace Verifier
{
	/// <summary>
	/// Counts a run's results: statescnt[code] for each result code.
	/// </summary>
	public class SendingManager
	{
		public int CountTotal;
		public int CountProcessed;
		public int[] statescnt = new int[AppState.SendingResults.Count];

		public void Add(int code)
		{
			lock(this)
			{
				statescnt[code]++;
				CountProcessed++;
			}
		}

		public int CountOK
		{
			get { return statescnt[1]; }
		}

		public int CountFailed
		{
			get { return CountProcessed - CountOK; }
		}
	}
}
