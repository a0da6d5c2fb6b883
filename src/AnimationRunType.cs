/*
 * Lists four animation run kinds: one click, double click, dance and none.
 */
using UnityEngine;

public enum AnimationRunType {
	OneClick,
	DoubleClick,
	Dance,
	None
}
