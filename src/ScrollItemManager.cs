/*
 * Keeps a horizontal NGUI scroll view filled with a small pool of identical items.
 * initScrollItemManager binds the panel and scroll view and hooks clip movement, and
 * loadScrollItemManager builds enough items to cover the view plus RESERVE_COUNT and lines them
 * up. As the clip offset grows, onHorizontal moves the item that has left the view into a queue,
 * and addMapItem reuses it at the right end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollItemManager : MonoBehaviour {
	
	private const int RESERVE_COUNT = 2; //预留几个满额item
	
	private UIPanel m_panel;
	private UIScrollView m_scrollView;
	private Transform m_transSelf;
	
	protected string m_prefrebMapItemName;
	protected GameObject m_fstItem = null;
	protected List<GameObject> m_mapItemList = new List<GameObject>();
	/// <summary>
	/// Holds items that have scrolled out of view until addMapItem reuses them.
	/// </summary>
	protected Queue<GameObject> m_dirtyItemQueue = new Queue<GameObject>();
		
	private Vector2 prevClipOffset;

	private int m_cellWidth = 0;
	
	private Object m_objPrefab;
	
	private string spriteId;
	
	private string m_textureId = string.Empty;
	
	private void loadPrefabObject(string _name)
	{
		if(m_objPrefab == null)
		{
			m_objPrefab = GameTools.LoadUI(_name, false);
		}
	}
	
	private GameObject getPrefabClone()
	{
		GameObject obj = GameTools.LoadUI(m_prefrebMapItemName, false);
		obj.transform.parent = m_scrollView.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3(1f,1f,1f);
		return obj;
	}
	
	private int CalculateClipItemCount()
	{
		int itemCount = 1;
		//计算每页预备的item个数
		itemCount = (int)System.Math.Ceiling( (double)(m_panel.GetViewSize().x / m_cellWidth));
		return itemCount;
	}
	
	public void setTextureItemId(string _textureId)
	{
		m_textureId = _textureId;
	}
	
	//重排序
	public void repositionHorizontalItem()
	{
		m_scrollView.ResetPosition();
		
		float shftX = 0;
		for (int i = 0; i < m_mapItemList.Count; i++) 
		{			
			GameObject item;
			int width;
			if(i == 0)
			{
				width = 0;
			}
			else
			{
				item = m_mapItemList[i-1];
				width = m_cellWidth;
			}
			// Item i lands at i * m_cellWidth, with the first item at x 0.
			shftX += width;
			m_mapItemList[i].transform.localPosition = new Vector3( shftX, 0, 0 );
		}
		
		m_fstItem = m_mapItemList[0];		
	}
	
	//ScrollItem初始化
	public void initScrollItemManager(string _prefrebName)
	{
		m_transSelf = this.transform;
		m_panel = m_transSelf.GetComponent<UIPanel>();
		m_scrollView = m_transSelf.GetComponent<UIScrollView>();
		
		m_prefrebMapItemName = _prefrebName;
		loadPrefabObject(m_prefrebMapItemName);
		m_panel.onClipMove = onHorizontal;
		m_scrollView.movement = UIScrollView.Movement.Horizontal;
	}
	
	//初始化ItemList
	public void loadScrollItemManager()
	{
		//清除所有地图
		removAllMapItem();
		//添加第一个item
		addMapItem();
		
		//获得地图的宽度
		m_fstItem = m_mapItemList[0];
		// Every item is treated as having this width, which is taken from the first clone.
		m_cellWidth = (int)m_fstItem.GetComponent<UIWidget>().localSize.x;
		
		// With the numbers above, this adds four more items for five in all.
		for (int i = 1; i < CalculateClipItemCount() + RESERVE_COUNT; i++) 
		{
			addMapItem();
		}
		
		repositionHorizontalItem();
	}
	
	public void removAllMapItem()
	{
		foreach(Transform childMap in m_scrollView.transform)
		{
			Destroy( childMap.gameObject );
		}
		
		m_mapItemList.Clear();
	}
	
	public void addMapItem()
	{
		GameObject newItem;
		
		UIWidget widget;
		
		GameObject lastItem = null;
		int mapCount = m_mapItemList.Count;
		int lastIndex = mapCount - 1;
		if(lastIndex > 0)
		{
			lastItem = m_mapItemList[lastIndex];
		}
		
		// A queued item is reused only when the pool already covers the view plus the reserve.
		// Otherwise a new clone is made and given the texture set by setTextureItemId, so that
		// call should come before loading.
		if( m_dirtyItemQueue.Count > 0 && m_dirtyItemQueue.Count + m_mapItemList.Count >= ( CalculateClipItemCount() + RESERVE_COUNT ) )
		{
			newItem = m_dirtyItemQueue.Dequeue();
		}
		else
		{
			newItem = getPrefabClone();

			UITexture story_bg = newItem.GetComponent<UITexture>();
			story_bg.mainTexture = GameTools.LoadTexture(m_textureId);
		}
		
		widget = newItem.GetComponent<UIWidget>();

		if(lastItem != null)
		{
			// The item is placed one item width to the right of the current last item.
			newItem.transform.localPosition = new Vector3( lastItem.transform.localPosition.x + widget.localSize.x, 0, 0 );
		}

		m_mapItemList.Add(newItem);
		
	}
	
	public void removeFirstItem()
	{
		m_mapItemList.Remove( m_fstItem );
		m_dirtyItemQueue.Enqueue( m_fstItem );
		// The list must not be empty here; m_fstItem moves on to the next item in line.
		m_fstItem = m_mapItemList[0];
	}
	
	//移动更新表现
	public void onHorizontal(UIPanel panel)
	{
		//获取当前剪切区域的偏移
		Vector2 offset = panel.clipOffset;	
		// Only a growing offset is handled. An item is recycled once its right edge is at or left
		// of the clip offset, so an item at 0 with width 400 goes when the offset reaches 400.
		float dx = offset.x - prevClipOffset.x;
		//拖动地图
		if(dx > 0)
		{
			//第一个item已经完全被裁切掉
			if (m_fstItem.transform.localPosition.x + m_cellWidth <= offset.x)
			{
				removeFirstItem();
				addMapItem();
			}
		}
		
		// Stored so the next move can tell which way the view moved.
		prevClipOffset = offset;
	}
}
