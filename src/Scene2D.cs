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

	private List<Scene2D.Item> m_Items = new List<Scene2D.Item>();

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

	public List<Scene2D.Item> Items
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
			return this.m_Items.ConvertAll<Baseitem>(delegate(Scene2D.Item _item) { return _item.Data; });
		}
	}

	public void Add(Baseitem _item)
	{
		Scene2D.Item item = new Scene2D.Item();
		item.Data = _item;
		this.m_Items.Add(item);
	}

	public Scene2D.Item Find(Baseitem _item)
	{
		return this.m_Items.Find(delegate(Scene2D.Item _entry) { return _entry.Data == _item; });
	}

	public void Render()
	{
		foreach (Scene2D.Item current in this.m_Items)
		{
			current.Data.OffsetPosition = this.m_Position;
			current.Data.Render();
		}
	}
}
