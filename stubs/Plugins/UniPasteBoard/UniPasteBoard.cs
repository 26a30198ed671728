// Stand-in for the UniPasteBoard plug-in (the phone's clipboard): keeps the copied text.
public static class UniPasteBoard
{
	public static string text = string.Empty;

	public static void SetClipBoardString(string value) { text = value; }
}
