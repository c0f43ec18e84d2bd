namespace Verifier
{
	/// <summary>
	/// Possible states of the domain put into conveyor
	/// </summary>
	public enum ConveyerState
	{
		/// <summary>
		/// Numeric values are set explicitly, so saved or compared states keep their meaning if
		/// members are reordered.
		/// </summary>
		Start	= 0,
		Working	= 1,
		Stopped	= 2,
		Finished = 3
	}

	/// <summary>
	/// Source where the recipients addresses are stored
	/// </summary>
	public enum RecipientsSourceType
	{
		/// <summary>
		/// Explicit values keep a stored source type mapping to the same member.
		/// </summary>
		List	= 0,		// list from records is using
		Database	= 1,	// database provider is using
		Text		= 2,		// only text file is using
		WAB	= 3,		// WAB is using
		Outlook = 4		// Outlook file is using
	}

	/// <summary>
	/// Types of domain action
	/// </summary>
	public enum DomainAction
	{
		/// <summary>
		/// None is zero, so an unset action defaults to doing nothing.
		/// </summary>
		None = 0,
		MarkBad	= 1,
		MarkGood	= 2,
		DeleteFromDataBase	= 3,
		DoNotLoad	= 4
	}

}
