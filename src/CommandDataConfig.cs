using UnityEngine;


public class CommandDataConfig {
	#region Public Fields

	public int CId;
	public string ExcuteClass;
	#endregion
}
