/*
 * Lists the locally stored resource folders for four content modes, shows each series and its
 * child items with their size on disk in megabytes, and lets the user delete or refresh them.
 * choiceSet sets mMode and the matching checkmark, then CreatSerial rebuilds the series rows.
 * CreatSerial re-selects SelectedSerial, which starts the CreatChildSerial coroutine to rebuild
 * the child rows. Every path comes from ValueSet.getAbPath under Util.DataPath, with -1 as the
 * child index for a whole series, and a folder counts as present only when its files.txt exists.
 * Delete and update actions run inside a ShowChoice callback and rebuild the list afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;
using System.IO;
using System;
using System.Collections;
using UnityEngine.EventSystems;

public class SetFile : UIBase
{
	/// <summary>
	/// Row templates that are cloned into the containers. The rebuild loops destroy only active
	/// children, so an inactive template inside a container is left in place.
	/// </summary>
	[SerializeField] private Transform serialPre,childSerPre;
	[SerializeField] private RectTransform serialShow, childSerialShow;
	/// <summary>
	/// Sizes captured in Init. Each rebuild starts from these values, so extra height does not pile
	/// up across rebuilds.
	/// </summary>
	private Vector2 serialShowSize, childSerialShowSize;
	[SerializeField] private Button backBtn,energy,bandu,ar,zhiyin,update,deleteall;
	/// <summary>
	/// Member names of choice are put into the delete prompts through ToString, so renaming a
	/// member changes the text the user sees.
	/// </summary>
	private choice mSet;

	enum choice
	{
		能量源,
		伴读,
		小发现,
		知音
	}

	/// <summary>
	/// Defaults to 0 and is kept across mode switches. CreatSerial re-selects this index whenever
	/// the new list is long enough to contain it.
	/// </summary>
	private int SelectedSerial;
	private ValueSet.DynaMode mMode;

	public override void Init()
	{
		backBtn.onClick.AddListener(Back);
		serialShowSize = serialShow.sizeDelta;
		childSerialShowSize = childSerialShow.sizeDelta;
			// The first mode, choice.小发现, is applied only after a 0.5 s delay through DoDelay, so
			// until then mMode keeps its default value.
			Singleton<DoDelay>.Instance.DoDelaySet(0.5f, () => { choiceSet(choice.小发现); });
			energy.onClick.AddListener(() => { choiceSet(choice.能量源); });
			bandu.onClick.AddListener(() => { choiceSet(choice.伴读); });
			ar.onClick.AddListener(() => { choiceSet(choice.小发现); });
			zhiyin.onClick.AddListener(() => { choiceSet(choice.知音); });
			update.onClick.AddListener(UpdateImg);
			deleteall.onClick.AddListener(deleteSerial);
	}

	/// <summary>
	/// Maps the chosen value to a ValueSet.DynaMode and turns on only the "Checked" child of the
	/// matching button. It then rebuilds the series list for that mode.
	/// </summary>
	void choiceSet(choice getchocie)
	{
		mSet = getchocie;

		if (mSet == choice.能量源)
		{
			mMode = ValueSet.DynaMode.Energy;
			energy.transform.Find("Checked").gameObject.SetActive(true);
			bandu.transform.Find("Checked").gameObject.SetActive(false);
			ar.transform.Find("Checked").gameObject.SetActive(false);
			zhiyin.transform.Find("Checked").gameObject.SetActive(false);
		}
		else if (mSet == choice.伴读)
		{
			mMode = ValueSet.DynaMode.bandu;
			energy.transform.Find("Checked").gameObject.SetActive(false);
			bandu.transform.Find("Checked").gameObject.SetActive(true);
			ar.transform.Find("Checked").gameObject.SetActive(false);
			zhiyin.transform.Find("Checked").gameObject.SetActive(false);
		}
		else if (mSet == choice.知音)
		{
			mMode = ValueSet.DynaMode.zhiying;
			energy.transform.Find("Checked").gameObject.SetActive(false);
			bandu.transform.Find("Checked").gameObject.SetActive(false);
			ar.transform.Find("Checked").gameObject.SetActive(false);
			zhiyin.transform.Find("Checked").gameObject.SetActive(true);
		}
		else if (mSet == choice.小发现)
		{
			mMode = ValueSet.DynaMode.AR;
			energy.transform.Find("Checked").gameObject.SetActive(false);
			bandu.transform.Find("Checked").gameObject.SetActive(false);
			ar.transform.Find("Checked").gameObject.SetActive(true);
			zhiyin.transform.Find("Checked").gameObject.SetActive(false);
		}

		CreatSerial();
	}

	/// <summary>
	/// Clears the active child rows, grows the container when needed, then creates one row per
	/// child of the series Select.
	/// </summary>
	IEnumerator CreatChildSerial(int Select)
	{
		foreach (Transform child in childSerialShow)
		{
			if (child.gameObject.activeSelf) Destroy(child.gameObject);
		}

		int GetCount = ValueSet.GetChildCountBySerial(mMode, Select);

		// Past 6 rows the height is the original plus (count − 6) × 60.2. For example, 9 children
		// add 180.6. The container is then placed at x 0, y −height/2.
		if (GetCount > 6)
		{
			var size = childSerialShow.sizeDelta;
			size = childSerialShowSize;
			size.y += (GetCount - 6) * 60.2f;
			childSerialShow.sizeDelta = size;
			var point = childSerialShow.anchoredPosition;
			point.y = -size.y / 2;
			point.x = 0;
			childSerialShow.anchoredPosition = point;
		}

		// Destroy only takes effect at the end of the frame, so the old rows are still children
		// until after this wait.
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < GetCount; i++)
		{
			Transform row;
			row = Instantiate(childSerPre, childSerialShow);

			// Each clone starts at the template's world position and is moved down i × 60.2 from
			// there.
			row.position = childSerPre.position;
			var rect = row as RectTransform;
			var point = rect.anchoredPosition;
			point.y -= i * 60.2f;

			rect.anchoredPosition = point;

			row.gameObject.SetActive(true);
			// The row name stores the child index, and the listener parses it back, so
			// DeleteBookPath gets that row's index.
			row.name = i.ToString();
			row.GetComponentInChildren<Button>().onClick.AddListener(() =>
			{
				DeleteBookPath(int.Parse(row.name));
			});
			row.GetComponent<Text>().text = ValueSet.getName(mMode, Select, i);
			row.Find("Size").GetComponent<Text>().text = judgeExistChildSerial(Select, i) + "M";
		}
	}

	/// <summary>
	/// Deletes every file and every subfolder, including their contents, but keeps the folder
	/// itself. It then runs the callback.
	/// </summary>
	private void DelePathAll(string path,Action dothing=null)
	{
		DirectoryInfo folder = new DirectoryInfo(path);
		folder.Create();   // 从未下载过的系列没有文件夹
		foreach (var file in folder.GetFiles())
		{
			file.Delete();
		}
		DirectoryInfo[] Dires=folder.GetDirectories();
		if (Dires.Length>0)
		{
			for (int i = 0; i < Dires.Length; i++)
			{
				Dires[i].Delete(true);
			}
		}

		dothing?.Invoke();
	}
	/// <summary>
	/// Removes only the top-level files and leaves subfolders in place. The callers only call it
	/// after finding files.txt, so the folder exists.
	/// </summary>
	private void DelePath(string path, Action dothing = null)
	{
		DirectoryInfo folder = new DirectoryInfo(path);
		foreach (var file in folder.GetFiles())
		{
			file.Delete();
		}

		dothing?.Invoke();
	}

	/// <summary>
	/// For Energy and AR, clears the series folder if files.txt is there and then re-extracts it
	/// through LoadImg; a missing path or name does nothing. For bandu and zhiying, it wipes the
	/// whole folder and calls the matching ValueSet download routine.
	/// </summary>
	private void UpdateImg()
	{
		string question;
		question = "是否更新系列" + (SelectedSerial + 1) + "图标资源？";

		Singleton<MessageTip>.Instance.ShowChoice(question, () =>
		{
			if (mMode == ValueSet.DynaMode.Energy || mMode == ValueSet.DynaMode.AR)
			{
				string ABpath = ValueSet.getAbPath(mMode, SelectedSerial, -1);
				string ABName = ValueSet.getAbName(mMode, SelectedSerial, -1);
				if (!string.IsNullOrEmpty(ABpath) && !string.IsNullOrEmpty(ABName))
				{
					string PathGet = Util.DataPath + "/" + ABpath;
					if (File.Exists(PathGet + "files.txt"))
					{
						DelePath(PathGet, () => { LoadImg(ABpath, ABName); });
					}
					else
					{
						LoadImg(ABpath, ABName);
					}
				}
			}
			else if (mMode == ValueSet.DynaMode.bandu)
			{
				string ABpath = ValueSet.getAbPath(mMode, SelectedSerial, -1);
				string PathGet = Util.DataPath + "/" + ABpath;
				DelePathAll(PathGet, () =>
				{
					ValueSet.DownLoadBanduSerial();
					Singleton<MessageTip>.Instance.Show("更新完成");
				});
			}
			else if (mMode == ValueSet.DynaMode.zhiying)
			{
				string ABpath = ValueSet.getAbPath(mMode, SelectedSerial, -1);
				string PathGet = Util.DataPath + "/" + ABpath;
				DelePathAll(PathGet, () =>
				{
					ValueSet.DownLoadZhiYinSerial();
					Singleton<MessageTip>.Instance.Show("更新完成");
				});
			}
		});
	}

	/// <summary>
	/// Hands the path and name as the parameter array to CheckExtractResource, whose callback shows
	/// the completion message.
	/// </summary>
	void LoadImg(string ABpath, string ABName)
	{
		object[] ab =
		{
			ABpath, ABName
		};

		Singleton<GameManager>.Instance.CheckExtractResource(ABpath,
			get => { Singleton<MessageTip>.Instance.Show("更新完成"); },
			ab
		);
	}

	/// <summary>
	/// Clears every child folder of the selected series that has a files.txt. CreatSerial is the
	/// callback, so the list is rebuilt once per deleted child; three present children cause three
	/// rebuilds.
	/// </summary>
	void deleteSerial()
	{
		string question;
		question = "是否删除" + mSet.ToString() + "系列" + (SelectedSerial + 1) + "资源？";

		Singleton<MessageTip>.Instance.ShowChoice(question, () =>
		{
			string path = "";
			string PathGet = "";
			int childCount = ValueSet.GetChildCountBySerial(mMode, SelectedSerial);
			for (int i = 0; i < childCount; i++)
			{
				path = ValueSet.getAbPath(mMode, SelectedSerial, i);
				PathGet = Util.DataPath + "/" + path;
				if (File.Exists(PathGet + "files.txt"))
				{
					DelePath(PathGet, CreatSerial);
				}
			}
		});
	}
	/// <summary>
	/// Deletes one child folder of the current SelectedSerial, using the index taken from the
	/// clicked row.
	/// </summary>
	void DeleteBookPath(int childClick)
	{
		string question;
		question = "是否删除第" + (childClick + 1) + "册" + mSet.ToString() + "资源？";

		Singleton<MessageTip>.Instance.ShowChoice(question, () =>
		{
			string path = "";
			string PathGet = "";
			path = ValueSet.getAbPath(mMode, SelectedSerial, childClick);
			PathGet = Util.DataPath + "/" + path;
			if (File.Exists(PathGet + "files.txt"))
			{
				DelePath(PathGet, CreatSerial);
			}
		});
	}

	/// <summary>
	/// Marks the row whose name equals nameGet through its lowercase "checked" child, unmarks the
	/// other active rows, then rebuilds the child list.
	/// </summary>
	void ClickedSerial(string nameGet)
	{
		SelectedSerial = int.Parse(nameGet);
		foreach (Transform child in serialShow)
		{
			if (child.gameObject.activeSelf)
			{
				if (child.name == nameGet)
				{
					child.Find("checked").gameObject.SetActive(true);
				}
				else
				{
					child.Find("checked").gameObject.SetActive(false);
				}
			}
		}
		StartCoroutine(CreatChildSerial(SelectedSerial));
	}

	/// <summary>
	/// Rebuilds the series rows for mMode, sizing the container, requesting each series' bundle and
	/// re-selecting SelectedSerial.
	/// </summary>
	void CreatSerial()
	{
		int getCount;
		foreach (Transform child in serialShow)
		{
			if (child.gameObject.activeSelf)
			{
				Destroy(child.gameObject);
			}
		}

		getCount = ValueSet.getCount(mMode, ValueSet.ImgMode.serial);

		// The height is the original plus (count − 5) × 73. So 5 rows leave it unchanged and 7
		// rows add 146.
		if (getCount > 4)
		{
			var seridalShow = serialShow.sizeDelta;
			seridalShow = serialShowSize;
			seridalShow.y += (getCount - 5) * 73;
			serialShow.sizeDelta = seridalShow;
			var point = serialShow.anchoredPosition;
			point.x = 0;
			point.y = -seridalShow.y / 2;
			serialShow.anchoredPosition = point;
		}

		for (int i = 0; i < getCount; i++)
		{
			Transform row;
			row = Instantiate(serialPre, serialShow);

			row.position = serialPre.position;
			row.gameObject.SetActive(true);
			row.name = i.ToString();
			row.GetComponentInChildren<Button>().onClick.AddListener(() => { ClickedSerial(row.name); });
			row.Find("checked").gameObject.SetActive(false);
			row.Find("SerName").GetComponent<Text>().text = ValueSet.getName(mMode, i, -1);
			row.Find("Size").GetComponent<Text>().text = judgeExistSerial(i) + "M";

			// The array carries the row as a fourth element, but DealLoaded reads only the first
			// two.
			string ABpath = ValueSet.getAbPath(mMode, i, -1);
			string ABName = ValueSet.getAbName(mMode, i, -1);
			if (!string.IsNullOrEmpty(ABpath) && !string.IsNullOrEmpty(ABName))
			{
				object[] ab =
				{
					ABpath, ABName, "", row
				};
				Singleton<GameManager>.Instance.CheckExtractResource(ABpath, DealLoaded, ab);
			}

			var rect = row as RectTransform;
			var point = rect.anchoredPosition;
			point.y -= i * 73;
			rect.anchoredPosition = point;

			// This runs inside the loop once row i exists, so ClickedSerial can find it. If
			// SelectedSerial is not below the count, no row is selected and the child list is not
			// rebuilt.
			if (i == SelectedSerial)
			{
				ClickedSerial(SelectedSerial.ToString());
			}
		}
	}

	/// <summary>
	/// Adds up the folder's top-level file sizes only when files.txt exists, then converts to whole
	/// MiB. Integer division truncates, so 1.9 MiB shows "1" and anything under 1 MiB shows "0".
	/// </summary>
	string judgeExistChildSerial(int serialName,int childNum)
	{
		string PathGet;
		long fileLength = 0;
		string path = "";
		path = ValueSet.getAbPath(mMode, serialName, childNum);
		PathGet =Util.DataPath + "/" + path;

		if (File.Exists(PathGet + "files.txt"))
		{
			fileLength += GetDirectoryLength(PathGet);
		}

		fileLength = fileLength / 1024 / 1024;

		return fileLength.ToString();
	}
	string judgeExistSerial(int serialName)
	{
		string PathGet;
		long fileLength = 0;
		string path = "";
		path = ValueSet.getAbPath(mMode, serialName, -1);
		PathGet =Util.DataPath + "/" + path;

		if (File.Exists(PathGet + "files.txt"))
		{
			fileLength += GetDirectoryLength(PathGet);
		}

		fileLength = fileLength / 1024 / 1024;


		return fileLength.ToString();
	}

	/// <summary>
	/// Counts only files directly in dirPath; files in subfolders are not included.
	/// </summary>
	private long GetDirectoryLength(string dirPath)
	{
		long len = 0;
		//父文件夹
		DirectoryInfo di = new DirectoryInfo(dirPath);
		//文件
		for (int i = 0; i < di.GetFiles().Length; i++)
		{
			len += di.GetFiles()[i].Length;
		}

		return len;
	}

	/// <summary>
	/// Passes the path and name from the array to loadSource with an empty callback.
	/// </summary>
	void DealLoaded(object[] sended)
	{
		Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), get =>
		{
		});
	}

	public override void OnDestroy()
	{
	}

	/// <summary>
	/// Rebuilds the lists each time the panel is shown, so sizes reflect the current disk state.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
		CreatSerial();
	}

	public override string UIName()
	{
		return "UI/SetFile";
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		UpdateSet();
	}
}
