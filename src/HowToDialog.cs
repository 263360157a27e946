/*
 * Shows how-to pages, either as a tutorial that walks through a course-specific list of pages or
 * as single pages picked from a menu. OnEnable starts tutorial mode when the puzzle's tutorial
 * flag is set. Show activates a page object and sets its text, and Next and Hide move on or close
 * depending on the mode.
 */
using UnityEngine;

public class HowToDialog : MonoBehaviour {

	[SerializeField]
	bool tutoFlag;
	[SerializeField]
	int page;
	[SerializeField]
	int num;

	[SerializeField]
	GameObject[] objs;
	[SerializeField]
	UILabel lb;
	[SerializeField]
	GameObject menu;
	[SerializeField]
	GameObject bottom;
	[SerializeField]
	GameObject nextBtn;
	[SerializeField]
	GameObject closeBtn;

	[SerializeField]
	int[] courseHowTo;
	[SerializeField]
	int[] course1HowTo;
	[SerializeField]
	int[] course2HowTo;
	[SerializeField]
	int[] course3HowTo;
	[SerializeField]
	int[] course4HowTo;
	[SerializeField]
	int[] course5HowTo;
	

	/// <summary>
	/// Reading the flag clears it, so the tutorial runs only on this enable. A selectCourse outside
	/// 0 to 4 keeps the previous courseHowTo, and the chosen list must not be empty.
	/// </summary>
	public void OnEnable(){
		tutoFlag = Pazzle.Instance.tutoFlag;
		if(tutoFlag){
			Pazzle.Instance.tutoFlag = false;
			menu.SetActive(false);
			closeBtn.SetActive(false);
			nextBtn.SetActive(true);
			switch(Pazzle.Instance.selectCourse){
			case 0:
				courseHowTo = course1HowTo;
				break;
			case 1:
				courseHowTo = course2HowTo;
				break;
			case 2:
				courseHowTo = course3HowTo;
				break;
			case 3:
				courseHowTo = course4HowTo;
				break;
			case 4:
				courseHowTo = course5HowTo;
				break;
			}
			num = 0;
			page = courseHowTo[num];
			Show();
		}
	}

	void Show(){
		objs[page].SetActive(true);
		switch(page){
		case 0:
			lb.text = "パネル内に全てのピースを\n配置するとクリアです。";
			break;
		case 1:
			lb.text = "ピースをタップしたあと、リングを\nつかむと回転できます。";
			break;
		case 2:
			lb.text = "ピースをタップしたあと、リングを\nタテ・ヨコになぞると反転できます。\n※このピースは回転できません！";
			break;
		case 3:
			lb.text = "ピースをタップした後、\nリングをつかむと回転\nタテ・ヨコになぞると反転できます。";
			break;
		case 4:
			lb.text = "★マークのあるパネルは色を\n組み合わせて★マークと同じ色を作らないと\n配置したことにはなりません。";
			break;
		case 5:
			lb.text = "ヒントボタンをタップすると\n動画広告を見る、またはヒントアイテムを\n消費してヒントを見ることができます。";
			break;
		case 6:
			lb.text = "やり直しボタンをタップすると\n配置しているピースを元の位置に\nもどすことができます。";
			break;
		case 7:
			lb.text = "";
			closeBtn.SetActive(true);
			nextBtn.SetActive(false);
			break;
		}
	}

	public void SelectShow(){
		menu.SetActive(false);
		// The pressed button's name must be a page number, because int.Parse throws on any other
		// name.
		page = int.Parse(UIButton.current.name);
		Show();
	}

	public void Next(){
		if(tutoFlag){
			objs[page].SetActive(false);
			num++;
			// For example, with a list of three pages num goes 1, then 2, then 3 equals Length and
			// the dialog hides.
			if(num != courseHowTo.Length){
				page = courseHowTo[num];
				Show();
			}else{
				Hide();
			}
		}else{
			Hide();
		}
	}

	public void Skip(){
	}

	public void Hide(){
		lb.text = string.Empty;
		objs[page].SetActive(false);
		if(tutoFlag){
			menu.SetActive(true);
            SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
			Pazzle.Instance.StartCutIn();
		}else{
			// A visible menu means no page was open, so the dialog closes and play resumes when
			// howToFlag is set. Otherwise a page was open and the menu comes back.
			if(menu.activeSelf)
			{
				if(Pazzle.Instance.howToFlag)
				{
					Pazzle.Instance.playFlag = true;
				}
                SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
			}
			else
			{
				menu.SetActive(true);
			}
		}
	}
}
