/*
 * Loads text assets from Resources and splits them: cutscene scripts into rows, cells and
 * arguments for CutScene, and documents into pages for EventDocument.
 */
using System.Collections.Generic;
using UnityEngine;


public static class CutSceneUtil {

	private static string[] newLine = new string[] { "\n" };
	private static string[] comma = new string[] { "," };
	private static string colon = ":";
	private static string[] underbar = new string[] { "_" };
	private static string[] documentPage = new string[] { "|||\r\n" };

	/// <summary>
	/// Lines are split on newlines and cells on commas, dropping empty pieces. In each cell, the
	/// text up to and including the first colon becomes the tag and the rest is split on
	/// underscores; e.g. "A:1_2_b" gives A:, 1, 2, b. A cell with no colon gets an empty tag and
	/// keeps all its text as arguments.
	/// </summary>
	public static List<List<List<string>>> GetCutSceneData( string name ) {
		List<List<List<string>>> dataList = new List<List<List<string>>>();

		TextAsset csv = (TextAsset)Resources.Load( "CutScenes/" + name );
		string[] lines = csv.text.Split( newLine, System.StringSplitOptions.RemoveEmptyEntries );

		for( int i = 0; i < lines.Length; i++ ) {
			List<string> commaCheckList = new List<string>();
			commaCheckList.AddRange( lines[ i ].Split( comma, System.StringSplitOptions.RemoveEmptyEntries ) );

			List<List<string>> separatedList = new List<List<string>>();
			for( int j = 0; j < commaCheckList.Count; j++ ) {
				List<string> colonCheckList = new List<string>();

				string tmpLine = commaCheckList[ j ];
				int indexStart = 0;
				int indexEnd = tmpLine.IndexOf( colon ) + 1;
				string tmpText = tmpLine.Substring( indexStart, indexEnd - indexStart );
				colonCheckList.Add( tmpText );
				indexStart = indexEnd;
				tmpText = tmpLine.Substring( indexStart );
				colonCheckList.AddRange( tmpText.Split( underbar, System.StringSplitOptions.RemoveEmptyEntries ) );

				separatedList.Add( colonCheckList );
			}

			dataList.Add( separatedList );
		}

		return dataList;
	}

	/// <summary>
	/// Pages are separated by a line holding ||| with a CRLF ending, and empty pages are dropped.
	/// </summary>
	public static string[] GetDocumentData( string name ) {
		TextAsset csv = (TextAsset)Resources.Load( "CutScenes/Document/" + name );
		string[] documentList = csv.text.Split( documentPage, System.StringSplitOptions.RemoveEmptyEntries );

		return documentList;
	}
}
