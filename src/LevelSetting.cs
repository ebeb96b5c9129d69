using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Level setting sorter.
/// </summary>
public class LevelSettingSorter : IComparer<LevelSetting> {

	// Override Compare method of the IComparer<LevelSetting> interface...
	public int Compare(LevelSetting x, LevelSetting y) {
		return x.numericId.CompareTo(y.numericId);
	}
}

/// <summary>
/// Level setting.
/// </summary>
public class LevelSetting {
	/// <summary>
	/// The name of the world.
	/// </summary>
	public string WorldName = string.Empty; 
	/// <summary>
	/// The identifier.
	/// </summary>
	public string Id = string.Empty;
	/// <summary>
	/// The number of kings.
	/// </summary>
	public int NumKings;
	/// <summary>
	/// The number of princes.
	/// </summary>
	public int NumPrinces;
	/// <summary>
	/// The number normal.
	/// </summary>
	public int NumNormal;
	/// <summary>
	/// The tickets.
	/// </summary>
	public int[] tickets;
	public int numericId;

	/// <summary>
	/// Reads the lines in this order: world, id, kings, princes, normals, ticket count, then that
	/// many ticket lines. A line that is not a number throws a FormatException.
	/// </summary>
	public void Parse( System.IO.TextReader reader )
	{
		WorldName = reader.ReadLine();
		Id = reader.ReadLine();
		NumKings = int.Parse( reader.ReadLine() );
		NumPrinces = int.Parse( reader.ReadLine() );
		NumNormal = int.Parse( reader.ReadLine() );
		int numTickets = int.Parse( reader.ReadLine() );
		tickets = new int[numTickets];
		for(int i = 0; i < numTickets; i++ ) 
		{
			tickets[i] = int.Parse( reader.ReadLine() );
		}
		// Id must be an integer, because it becomes the sort key.
		numericId = int.Parse( Id );

	}
}
