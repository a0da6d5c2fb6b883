/// <summary>
/// A delegate registered with TouchEventManager and its place in the touch order.
/// </summary>
public class TouchDelegateInfo
{
	public int layerIndex;
	public int inLayerOrder;
	public TouchDelegate touchDeledate;

	public TouchDelegateInfo(int layerIndex, int inLayerOrder, TouchDelegate touchDeledate)
	{
		this.layerIndex = layerIndex;
		this.inLayerOrder = inLayerOrder;
		this.touchDeledate = touchDeledate;
	}
}
