/// <summary>
/// A delegate registered with TouchEventManager and its place in the touch order.
/// </summary>
public class TouchDelegateInfo
{
	public int layerIndex;
	public int inLayerOrder;
	public TouchDelegate touchDelegate;

	public TouchDelegateInfo(int layerIndex, int inLayerOrder, TouchDelegate touchDelegate)
	{
		this.layerIndex = layerIndex;
		this.inLayerOrder = inLayerOrder;
		this.touchDelegate = touchDelegate;
	}
}
