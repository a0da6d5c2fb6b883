using UnityEngine;

public enum UnLockKind {
	//手要挥动的
	WaveHand = 0,  
	//拍手
	ClapHand = 1, 
	//拍拍肚子
	ClapTripe = 2, 
	//拍拍耳朵
	ClapEar = 3, 
	//拍拍脚
	ClapFoot = 4, 
	//摸耳朵
	MoveEar = 5, 
	//小鸟跳舞
	YellowBird = 6,
	//全部解锁
	UnLockAll = 7
}

public enum TextKey {
	BackgroundOpacity = 0,
	PlatformOpacity = 1,
	/// <summary>
	/// Implicit values continue from 1: MonsterOpacity = 2, CustomBackground = 3, UnlockAll = 4.
	/// </summary>
	MonsterOpacity,
	CustomBackground,
	UnlockAll
}

public enum ClapType {
	Hand,
	Click,
	None
}
