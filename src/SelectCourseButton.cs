/*
 * Course button that shows a coming-soon dialog while rockFlag is set, and otherwise passes
 * courseID to Pazzle.OnSelectCourse.
 */
using UnityEngine;

public class SelectCourseButton : MonoBehaviour {

	[SerializeField]
	private bool validateFlag;
	[SerializeField]
	private bool rockFlag;
	[SerializeField]
	private int courseID;
	[SerializeField]
	private int barricade;

    public void OnPush()
    {
		if(rockFlag) 
		{
			GameManager.Instance.common.ComingSoonDialog();
		}
		else Pazzle.Instance.OnSelectCourse( courseID );
	}
}
