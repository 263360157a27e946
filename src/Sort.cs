/*
 * Holds only serialized inspector settings and defines no methods, so it does nothing by itself;
 * row defaults to 5 and both paddings to 2.
 */
using UnityEngine;

public class Sort : MonoBehaviour{

	[SerializeField]
	private bool debug;
	[SerializeField]
	private bool notActive;
	[SerializeField]
	private bool sort;
	[SerializeField]
	private bool rename;
	[SerializeField]
	private bool shuffle;
    [SerializeField]
    private int childCount;
	[SerializeField]
	private int r;
	[SerializeField]
	private int c;
    [SerializeField]
    private int row = 5;
    [SerializeField]
    private float paddingX = 2f;
    [SerializeField]
    private float paddingY = 2f;
}
