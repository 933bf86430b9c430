/*
 * Groups items that are drawn at a shared offset. Render gives each item the scene's Position as
 * its OffsetPosition and draws the items in the order they were added. Items are wrapped in Item
 * entries: Children unwraps them into a new list on each call, and Find matches by reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene2D
{
	public class Item
	{
		private Baseitem m_Data;

		public Baseitem Data
		{
			get
			{
				return this.m_Data;
			}
			set
			{
				this.m_Data = value;
			}
		}
	}

	private List<Item> m_Items = new List<Item>();

	private Vector2 m_Position = new Vector2(0f, 0f);

	public Vector2 Position
	{
		get
		{
			return this.m_Position;
		}
		set
		{
			this.m_Position = value;
		}
	}

	public List<Item> Items
	{
		get
		{
			return this.m_Items;
		}
	}

	public List<Baseitem> Children
	{
		get
		{
			return this.m_Items.ConvertAll<Baseitem>(delegate(Item _item) { return _item.Data; });
		}
	}

	public void Add(Baseitem _item)
	{
		Item item = new Item();
		item.Data = _item;
		this.m_Items.Add(item);
	}

	public Item Find(Baseitem _item)
	{
		return this.m_Items.Find(delegate(Item _entry) { return _entry.Data == _item; });
	}

	public void Render()
	{
		foreach (Item current in this.m_Items)
		{
			current.Data.OffsetPosition = this.m_Position;
			current.Data.Render();
		}
	}
}
