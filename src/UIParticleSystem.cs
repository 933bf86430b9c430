/*
 * A particle emitter drawn through the immediate-mode GUI; minmaxFloat and minmaxVector2 hold the
 * ranges that each particle's life and velocity are drawn from. Each frame Render ages every
 * particle by the game's frame tick and moves it. It then reads colour, alpha and scale from
 * optional tables by the particle's age over its life. In loop mode a dead particle is born again;
 * otherwise it is no longer updated or drawn. Count and the ranges must be set before the first
 * Reset, since Birth reads them.
 */
using System.Collections.Generic;
using UnityEngine;

public class minmaxFloat
{
	private float m_Min;

	private float m_Max;

	public float Min
	{
		get
		{
			return this.m_Min;
		}
	}

	public float Max
	{
		get
		{
			return this.m_Max;
		}
	}

	/// <summary>
	/// Leaves both bounds at 0, so a range used before Set yields 0.
	/// </summary>
	public minmaxFloat()
	{
	}

	public minmaxFloat(float _min, float _max)
	{
		this.Set(_min, _max);
	}

	public void Set(float _min, float _max)
	{
		this.m_Min = _min;
		this.m_Max = _max;
	}
}

public class minmaxVector2
{
	private minmaxFloat m_X;

	private minmaxFloat m_Y;

	public minmaxFloat X
	{
		get
		{
			return this.m_X;
		}
	}

	public minmaxFloat Y
	{
		get
		{
			return this.m_Y;
		}
	}

	public minmaxVector2(minmaxFloat _x, minmaxFloat _y)
	{
		this.m_X = _x;
		this.m_Y = _y;
	}
}

/// Particles born at Position, each living Life seconds and moving by Direction (designed units a
/// second, y down). The tables are read by age over life, 0 to 1, and serve every particle.
public class UIParticleSystem : Baseitem
{
	private class Particle
	{
		public Sprite m_Graphic = new Sprite();

		public Vector2 m_Velocity;

		public float m_Age;

		public float m_Life;
	}

	private int m_Count;

	private minmaxFloat m_Life = new minmaxFloat();

	private minmaxVector2 m_Direction = new minmaxVector2(new minmaxFloat(), new minmaxFloat());

	private bool m_Loop = true;

	private bool m_Started;

	private Texture2D m_Texture;

	private Graph.CLinear m_AlphaTable;

	private Graph.CLinear m_ScaleTable;

	private Graph.CLinear m_ColourTable;

	private List<Particle> m_Particles = new List<Particle>();

	public int Count
	{
		get
		{
			return this.m_Count;
		}
		set
		{
			this.m_Count = value;
		}
	}

	public minmaxFloat Life
	{
		get
		{
			return this.m_Life;
		}
	}

	public minmaxVector2 Direction
	{
		get
		{
			return this.m_Direction;
		}
		set
		{
			this.m_Direction = value;
		}
	}

	public bool Loop
	{
		get
		{
			return this.m_Loop;
		}
		set
		{
			this.m_Loop = value;
		}
	}

	public void SetTexture(string _resource)
	{
		this.m_Texture = Resources.Load(_resource) as Texture2D;
	}

	public void AddAlphaTable(Graph.CLinear _table)
	{
		_table.CalculatePercentages();
		this.m_AlphaTable = _table;
	}

	public void AddScaleTable(Graph.CLinear _table)
	{
		_table.CalculatePercentages();
		this.m_ScaleTable = _table;
	}

	public void AddColourTable(Graph.CLinear _table)
	{
		_table.CalculatePercentages();
		this.m_ColourTable = _table;
	}

	/// Every particle is born again at Position.
	public void Reset()
	{
		this.m_Particles.Clear();
		for (int i = 0; i < this.m_Count; i++)
		{
			Particle particle = new Particle();
			this.Birth(particle);
			this.m_Particles.Add(particle);
		}
		this.m_Started = true;
	}

	private void Birth(Particle _particle)
	{
		_particle.m_Age = 0f;
		// Life and velocity are drawn afresh at every birth, so a looping particle takes a new
		// path each cycle. Velocity is in units a second: (0,-40) moves the particle 40 up each
		// second.
		_particle.m_Life = Random.Range(this.m_Life.Min, this.m_Life.Max);
		_particle.m_Velocity = new Vector2(Random.Range(this.m_Direction.X.Min, this.m_Direction.X.Max), Random.Range(this.m_Direction.Y.Min, this.m_Direction.Y.Max));
		// Uses the system's Position at the moment of birth, so moving the system changes only
		// where new particles start.
		_particle.m_Graphic.Position = this.Position;
		_particle.m_Graphic.TextureReference(this.m_Texture);
		if (this.m_Texture != null)
		{
			_particle.m_Graphic.Size = new Vector2(this.m_Texture.width, this.m_Texture.height);
		}
	}

	public override void Render()
	{
		// A looping system starts itself on its first Render; a non-looping one shows nothing
		// until Reset is called.
		if (!this.m_Started && this.m_Loop)
		{
			this.Reset();
		}
		float tick = Game.m_pInstance.FrameTick;
		Vector4 value = default(Vector4);
		foreach (Particle current in this.m_Particles)
		{
			current.m_Age += tick;
			if (current.m_Age >= current.m_Life)
			{
				// Dead non-looping particles stay in the list with their age past their life and
				// are skipped every frame.
				if (!this.m_Loop)
				{
					continue;
				}
				this.Birth(current);
			}
			current.m_Graphic.Position += current.m_Velocity * tick;
			current.m_Graphic.OffsetPosition = this.OffsetPosition;
			// Age over life: 0.5 s into a 2 s life gives 0.25, and a rebirth puts it back to 0.
			double percent = current.m_Age / current.m_Life;
			if (this.m_ColourTable != null)
			{
				this.m_ColourTable.GetValueAtPercent(percent, ref value);
				// Red, green and blue come from the table and the sprite's current alpha is kept,
				// which the alpha table below may then replace.
				current.m_Graphic.Colour = new Color(value.x, value.y, value.z, current.m_Graphic.Alpha);
			}
			if (this.m_AlphaTable != null)
			{
				this.m_AlphaTable.GetValueAtPercent(percent, ref value);
				// Only the table value's first component is used for alpha and for scale.
				current.m_Graphic.Alpha = value.x;
			}
			if (this.m_ScaleTable != null)
			{
				this.m_ScaleTable.GetValueAtPercent(percent, ref value);
				current.m_Graphic.Scale = value.x;
			}
			current.m_Graphic.Render();
		}
	}
}
