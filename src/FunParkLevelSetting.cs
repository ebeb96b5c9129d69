/// <summary>
/// A fun park's record in the settings file. Its only line is the fun park's id, which is also the
/// id of the golden ticket that unlocks it and the number in its scene name "funpark_&lt;id&gt;".
/// </summary>
public class FunParkLevelSetting
{
	public int numericId;

	public void Parse( System.IO.TextReader reader )
	{
		numericId = int.Parse( reader.ReadLine() );
	}
}
