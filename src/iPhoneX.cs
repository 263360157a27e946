/*
 * On a device that AppManager flags as iPhone10, applies each nonzero margin to the anchor, then
 * removes itself so this runs once.
 */
using UnityEngine;

public class iPhoneX : MonoBehaviour{

    [SerializeField]
	private UIWidget anchor;
	[SerializeField]
	private int marginT;
	[SerializeField]
	private int marginB;

	void Awake()
	{
		if( AppManager.Instance.iPhone10 )
		{
			if (marginT != 0) {
				anchor.topAnchor.absolute = marginT;
			}
			if (marginB != 0) {
            	anchor.bottomAnchor.absolute = marginB;
			}
		}
		Destroy(this);
	}
}
