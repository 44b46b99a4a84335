/*
 * A lazily made singleton queues menus. Show opens the next one and hooks its close to
 * OnMenuClosed, which opens the next in turn, so one Show drains the whole queue. When a close
 * finds nothing left, the all-closed callback runs once and is cleared.
 */
using System.Collections.Generic;

//特殊弹出菜单队列：依次打开，关一个开下一个
public class SPHintMenuMgr
{
	public class SPMenuData
	{
		public GameMenu menuType;
		public object sysObj;
	}

	private static SPHintMenuMgr _this;
	Queue<SPMenuData> menuQueue = new Queue<SPMenuData>();
	KMenuBase nowMenu;
	CommCallback allMenuClosedCallback;

	private SPHintMenuMgr() { }
	public static SPHintMenuMgr Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new SPHintMenuMgr();
			}
			return _this;
		}
	}

	public void AddToQueue(SPMenuData menuData)
	{
		menuQueue.Enqueue(menuData);
	}

	//打开下一个，队列空时返回false；正在显示时其关闭后会接着打开
	public bool Show()
	{
		// A menu that is still showing is left alone; the queued one opens when it closes.
		if (nowMenu != null && nowMenu.gameObject.activeSelf)
		{
			return true;
		}
		if (menuQueue.Count == 0)
		{
			return false;
		}
		SPMenuData menuData = menuQueue.Dequeue();
		nowMenu = KMenuMgr.Instance.OpenMenu(menuData.menuType, true, 0.5f, menuData.sysObj);
		nowMenu.SetCloseCallback(OnMenuClosed, null);
		return true;
	}

	public void SetAllMenuClosedCallback(CommCallback callback)
	{
		allMenuClosedCallback = callback;
	}

	void OnMenuClosed(object sysObj)
	{
		if (Show() || allMenuClosedCallback == null)
		{
			return;
		}
		CommCallback callback = allMenuClosedCallback;
		allMenuClosedCallback = null;
		callback();
	}
}
