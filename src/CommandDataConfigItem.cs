/*
 * Maps a command config id to the name of the class that executes it.
 */
using UnityEngine;


public class CommandDataConfigItem {
	#region Public Fields

	public int CId;
	public string ExcuteClass;
	#endregion
}
