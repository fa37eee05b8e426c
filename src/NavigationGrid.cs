/*
 * Keeps a static occupancy grid of the play area, with a world position for every cell
 * interpolated between four corner locators, and answers placement and movement queries for units
 * whose footprint spans size.x by size.y cells from an anchor at its lowest corner. FromXML, or
 * InitializeGrid called directly, must run first because it allocates every array. m_grid holds
 * occupancy and only OccupyGrid and FreeGrid change it. m_bfs_map is shared scratch: DiluteBFSMap
 * rebuilds it from m_grid for one footprint size, the nearest-free searches stamp it, and GetPath
 * overwrites it with distances, so the fast checks only hold right after a dilution with the same
 * size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public static class NavigationGrid
{
	public enum BOUNDS {         //Esquinas que determinan el plano de juego
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}	
	/// <summary>
	/// Corner positions indexed by BOUNDS; FromXML overwrites the placeholder values, while
	/// InitializeGrid takes the corners as arguments and leaves this array alone.
	/// </summary>
	public static Vector3[] m_gridBounds = new Vector3[4]{Vector3.one,Vector3.one,Vector3.one,Vector3.one};

	public static Grid2 m_grid_size;                       //tamaño del grid
	public static Vector3[,] m_grid_locators;          	  //posiciones de los locadores
	public static Renderer[,] m_debug_locator_renderers;

	public static float m_plane_wall_z;
	public static float m_plane_ground_y;

	private static bool[,] m_grid;                             //la variable principal .. el grid con espacio libre/ocupado
	/// <summary>
	/// Per-cell scratch: -1 marks an anchor whose footprint would hit an occupied cell or run past
	/// the grid edge, 0 a free anchor, 1 a cell already visited by a nearest-free search, and
	/// during GetPath the distance to the target, with Int16.MaxValue for blocked or already-walked
	/// cells.
	/// </summary>
	private static short[,] m_bfs_map;
	private static System.Collections.Generic.Queue<Grid2> m_bfs_nodes = new Queue<Grid2>();
	/// <summary>
	/// Caps a GetPath walk at 15 steps, so a longer route comes back cut short of the target.
	/// </summary>
	private static int m_path_iteration_limit = 15;
    
				//carga el tamaño del grid y los planos desde el XML
	public static void FromXML(XElement xml)
	{
        XElement sizex = XMLHelper.GetElement("grid/sizex", xml);
        XElement sizey = XMLHelper.GetElement("grid/sizey", xml);
        m_grid_size.x = int.Parse(sizex.Value);
        m_grid_size.y = int.Parse(sizey.Value);

		XElement ground_node = XMLHelper.GetElement ("planes/ground", xml);
		XElement wall_node = XMLHelper.GetElement ("planes/wall", xml);
		m_plane_ground_y = Single.Parse(ground_node.Value);
		m_plane_wall_z = Single.Parse(wall_node.Value);
		
		// Each of the four named locators must exist in the loaded scene when this runs.
		Vector3 lfar = GameObject.Find("locator_Back_L").transform.position;
		Vector3 rfar = GameObject.Find("locator_Back_R").transform.position;
		Vector3 lnear = GameObject.Find("locator_Front_L").transform.position;
		Vector3 rnear = GameObject.Find("locator_Front_R").transform.position;
		m_gridBounds[(int)(BOUNDS.TOP_LEFT)]		= lfar;
		m_gridBounds[(int)(BOUNDS.TOP_RIGHT)]		= rfar;
		m_gridBounds[(int)(BOUNDS.BOTTOM_LEFT)]		= lnear;
		m_gridBounds[(int)(BOUNDS.BOTTOM_RIGHT)]	= rnear;
		
		InitializeGrid(m_grid_size,lfar,rfar,lnear,rnear, m_plane_ground_y, m_plane_wall_z);
	}

	/// <summary>
	/// Reallocates every array for the given size, so all occupancy is cleared. Locators are laid
	/// out by interpolating between the corners: x runs from the left corners to the right ones,
	/// and y runs from the far edge (y = 0) to the near edge. It also creates an object named
	/// Locators, which RemoveLocators later finds by name and destroys; in a debug run it holds a
	/// hidden marker per cell, whose renderer the debug grid shows and colours.
	/// </summary>
	public static void InitializeGrid(Grid2 size, Vector3 far_left, Vector3 far_right, Vector3 near_left, Vector3 near_right, float ground_plane, float wall_plane)
	{
		m_grid_size.x = size.x;
		m_grid_size.y = size.y;
		m_plane_ground_y = ground_plane;
		m_plane_wall_z = wall_plane;
		m_grid = new bool[size.x,size.y];
		m_grid_locators = new Vector3[size.x,size.y];
		m_bfs_map = new short[size.x,size.y];
		GameObject empty = new GameObject("Locators");
		m_debug_locator_renderers = new Renderer[size.x,size.y];
		
			//Desplazamientos entre las esquinas
		Vector3 far_disp = (far_right - far_left);
		Vector3 near_disp = (near_right - near_left);
		
		// Each axis needs at least two cells, because each step divides by size - 1. Whatever the
		// names say, the per-row step comes from m_grid_size.y and the per-column step from
		// m_grid_size.x. For a 5 by 3 grid, a column advances 1/4 of an edge and a row advances
		// 1/2 of the far-to-near span.
		float deltax_location = 1.0f/(m_grid_size.y-1.0f);
		float deltaz_location = 1.0f/(m_grid_size.x-1.0f);

			//Crea el grid propiamente dicho
		m_grid_locators = new Vector3[m_grid_size.x,m_grid_size.y];
		for (int i = 0; i < m_grid_size.x; i++) {
			Vector3 f = far_left + far_disp*deltaz_location*(float)i;
			Vector3 n = near_left + near_disp*deltaz_location*(float)i;
			for (int j = 0; j < m_grid_size.y; j++) {
				// For a 5 by 3 grid, cell (2,1) takes the points halfway along the far and near
				// edges, then lies halfway from the far point f toward the near point n.
				m_grid_locators[i,j] = f - (f - n)*(float)j*deltax_location;
				
				if (GameManager.DEBUG_ENABLED) {
					GameObject locator = new GameObject("locator_" + i + "_" + j);
					locator.transform.parent = empty.transform;
					locator.transform.position = m_grid_locators[i,j];
					m_debug_locator_renderers[i,j] = locator.AddComponent<MeshRenderer>();
					m_debug_locator_renderers[i,j].enabled = false;
				}
			}
		}
	}
		
	
	public static void RemoveLocators()
	{
		GameObject.Destroy(GameObject.Find("Locators"));
	}
	
	/// <summary>
	/// Tests each cell singly, which reads only m_grid, across the first rows rows counted from y =
	/// 0, the far edge. A count above the grid height is clamped, and zero or a negative count
	/// returns true.
	/// </summary>
	public static bool AreRowsClear(int rows)
	{
		if (rows > m_grid_size.y)
		{
			rows = m_grid_size.y;
		}
		Grid2 check = new Grid2(0, 0);
		Grid2 size = new Grid2(1, 1);
		for (int r = 0; r < rows; r+=1)
		{
			check.y = r;
			for (int c = 0; c < m_grid_size.x; c+=1)
			{
				check.x = c;
				if (!IsGridEmpty(check, size))
				{
					return false;
				}
			}
		}
		return true;
	}
	
			//se calcula el promedio de las posiciones de los locadores
	public static Vector3 GetLocator(Grid2 pos, Grid2 size)
	{
		// A multi-cell footprint returns the mean locator of its cells and skips any cell past the
		// grid edge; a 2 by 2 unit at (1,1) averages (1,1), (2,1), (1,2) and (2,2).
		if (size.x > 1 || size.y > 1)
		{
			Vector3 l = Vector3.zero; int it = 0;
			for (int i = 0; i < size.x && pos.x + i < m_grid_size.x; i+=1)
			{
				for (int j = 0; j < size.y && pos.y + j < m_grid_size.y; j++)
				{
					l += m_grid_locators[pos.x + i, pos.y+j];
					it++;
				}
			}
			return l/it;
		}
		return m_grid_locators[pos.x,pos.y];
	}
	
            //Determina si la posición está libre para el tamaño dado.
	public static bool IsGridEmpty(Grid2 pos, Grid2 size)
	{
		// A larger footprint is tested by rebuilding m_bfs_map for this size and then reading the
		// anchor cell. Each call therefore costs a full-map pass, and it leaves the map ready for
		// IsGridEmptyFast with the same size.
		if (size.x > 1 || size.y > 1)
		{	
			DiluteBFSMap(size);    //usado para determinar las celdas que estan libres físicamente y libres en base al size
			if (m_bfs_map[pos.x,pos.y] >= 0)
				return true;
			return false;
		}
        return !m_grid[pos.x,pos.y];
	}

	/// <summary>
	/// Reads m_bfs_map without rebuilding it, so a dilution with the same size must come first. A
	/// larger footprint passes only on exactly 0, so cells a search has stamped 1 count as taken.
	/// </summary>
	private static bool IsGridEmptyFast(Grid2 pos, Grid2 size)
	{
		if (size.x > 1 || size.y > 1)
		{
			if (m_bfs_map[pos.x,pos.y] == 0)
				return true;
		}
        else if (!m_grid[pos.x,pos.y])
			return true;
		return false;
	}
	
				//Actualiza el bfs_map en base al tamaño de la matriz donde iría ubicado el o los personajes.
	public static bool IsGridEmptyExclusive(Grid2 pos, Grid2 size, Grid2 my_position)
	{
		if (size.x > 1 || size.y > 1)
		{
			// Order matters: the unit's own cells are freed before dilution so they cannot block
			// it, then marked occupied again whatever they held before.
			FreeGrid(my_position, size);
			DiluteBFSMap(size);
			OccupyGrid(my_position, size);
			if (m_bfs_map[pos.x, pos.y] >= 0)
				return true;
			return false;
		}
		return !m_grid[pos.x, pos.y];
	}
			
	public static void OccupyGrid(Grid2 pos, Grid2 size)
	{  
		// pos is marked even for a 0 by 0 size. Larger footprints extend toward +x and +y and are
		// clipped at the grid edge rather than rejected.
		m_grid[pos.x,pos.y] = true;
		
		if (size.x != 0 || size.y != 0)
		{  //dependiendo del tamaño de personaje, se le da un cuadradito:
			for (int i = 0; i < size.x && pos.x+i < m_grid_size.x; i++)
			{
				for (int j = 0; j < size.y && pos.y+j < m_grid_size.y; j++)
				{
					m_grid[pos.x+i, pos.y+j] = true;
				}		
			}
		}
	}

	public static void FreeGrid(Grid2 pos, Grid2 size)
	{
		m_grid[pos.x,pos.y] = false;
		if (size.x != 0 || size.y != 0)
		{
			for (int i = 0; i < size.x && pos.x+i < m_grid_size.x; i++)
			{
				for (int j = 0; j < size.y && pos.y+j < m_grid_size.y; j++)
				{
					m_grid[pos.x+i, pos.y+j] = false;
				}		
			}
		}
	}

	/// <summary>
	/// Breadth-first search over four-way neighbours of pos, so the first accepted cell is the
	/// fewest orthogonal moves away; pos is overwritten only on success. The IsGridEmpty call first
	/// rebuilds m_bfs_map for a larger size, a one-cell search clears it of earlier stamps, and
	/// IsGridEmptyFast then reads that map.
	/// </summary>
	public static bool GetNearestFree(ref Grid2 pos, Grid2 size)
	{
		if (IsGridEmpty(pos, size))  //Verifica si la posición ya está libre
		{
			return true;
		}
		if (size.x <= 1 && size.y <= 1)
		{
			ClearBFSMap();
		}
		//Búsqueda en anchura del espacio libre más cercano
		m_bfs_nodes = new System.Collections.Generic.Queue<Grid2>();
		m_bfs_nodes.Enqueue(pos); 
		
		while(m_bfs_nodes.Count > 0)
		{
			Grid2 t = m_bfs_nodes.Dequeue();
			if (IsGridEmptyFast(t, size))
			{
				pos = t;
				return true;
			}
			// Stamping 1 on dequeue keeps visited cells out of later enqueues, though a cell can
			// sit in the queue more than once before its first dequeue. The stamps remain in
			// m_bfs_map after the method returns.
			m_bfs_map[t.x,t.y] = 1;
			if (t.x > 0 && m_bfs_map[t.x-1,t.y] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x-1,t.y));
			}
			if (t.x < m_grid_size.x-1  && m_bfs_map[t.x+1,t.y] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x+1,t.y));
			}
			if (t.y > 0 && m_bfs_map[t.x,t.y-1] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x,t.y-1));
			}
			if (t.y < m_grid_size.y-1 && m_bfs_map[t.x,t.y+1] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x,t.y+1));
			}
		}
		return false;
	}

	/// <summary>
	/// The same search, but it never moves against direction: LEFT blocks x - 1, RIGHT blocks x +
	/// 1, FORWARD blocks y - 1 and BACKWARD blocks y + 1. These match the axes GetNextFree steps
	/// along.
	/// </summary>
	public static bool GetNearestFreeDirection(RelativeDirection direction, ref Grid2 pos, Grid2 size)  
	{
		if (IsGridEmpty(pos, size))
		{
			return true;
		}
		if (size.x <= 1 && size.y <= 1)
		{
			ClearBFSMap();
		}
		m_bfs_nodes = new Queue<Grid2>();
		m_bfs_nodes.Enqueue(pos);
		while(m_bfs_nodes.Count > 0)
		{
			Grid2 t = m_bfs_nodes.Dequeue();
			if (IsGridEmptyFast(t, size))
			{
				pos = t;
				return true;
			}
			m_bfs_map[t.x,t.y] = 1;
			if (t.x > 0 && direction != RelativeDirection.LEFT && m_bfs_map[t.x-1,t.y] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x-1,t.y));
			}
			if (t.x < m_grid_size.x-1 && direction != RelativeDirection.RIGHT && m_bfs_map[t.x+1,t.y] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x+1,t.y));
			}
			if (t.y > 0 && direction != RelativeDirection.FORWARD && m_bfs_map[t.x,t.y-1] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x,t.y-1));
			}
			if (t.y < m_grid_size.y-1 && direction != RelativeDirection.BACKWARD && m_bfs_map[t.x,t.y+1] != 1)
			{
				m_bfs_nodes.Enqueue(new Grid2(t.x,t.y+1));
			}
		}
		return false;
	}

	/// <summary>
	/// Walks in a straight line from pos, with FORWARD as +y, BACKWARD as -y, LEFT as +x and RIGHT
	/// as -x. pos is updated at each cell, so on false it holds the last cell reached, which is the
	/// start if it was already at the edge.
	/// </summary>
	public static bool GetNextFree(RelativeDirection direction, ref Grid2 pos, Grid2 size)
	{
		if (IsGridEmpty(pos, size))
		{
			return true;
		}
		if (direction == RelativeDirection.FORWARD && pos.y < m_grid_size.y-1)
		{
			pos.y++;
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.BACKWARD && pos.y > 0)
		{
			pos.y--;
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.LEFT && pos.x < m_grid_size.x -1)
		{
			pos.x++;  //incrementa X
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.RIGHT && pos.x > 0)
		{
			pos.x--;  //decrementa X
			return GetNextFreeStep(direction,ref pos,size);
		}
		return false;
	}
	/// <summary>
	/// Recursion depth equals the number of cells walked, at most the grid length along that axis.
	/// The free test relies on the dilution done by the IsGridEmpty call in GetNextFree.
	/// </summary>
	private static bool GetNextFreeStep(RelativeDirection direction, ref Grid2 pos, Grid2 size)
	{
		if (IsGridEmptyFast(pos, size))
		{
			return true;
		}
		if (direction == RelativeDirection.FORWARD && pos.y < m_grid_size.y-1)
		{
			pos.y++;
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.BACKWARD && pos.y > 0)
		{
			pos.y--;
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.LEFT && pos.x < m_grid_size.x -1)
		{
			pos.x++;
			return GetNextFreeStep(direction,ref pos,size);
		}
		if (direction == RelativeDirection.RIGHT && pos.x > 0)
		{
			pos.x--;
			return GetNextFreeStep(direction,ref pos,size);
		}
		return false;
	}

			//se obtiene posiciones en linea recta

	//gets a straight non-astar path between two points (start and end) to see if there's a straight path between them
	public static bool GetPathNaive(Grid2 start, Grid2 end, out Queue<Grid2> path, Grid2 size)
	{	//out utilizado para que un método tenga mas de 1 retorno
		// Moves x and y one step each toward end, so the line runs diagonally until one axis
		// matches; from (0,0) toward (3,1) it passes (1,1), (2,1) and (3,1). Only grid bounds are
		// checked, not occupancy, and on false path holds the cells before the out-of-bounds one.
		path = new Queue<Grid2>();
		Grid2 p = start;
	
		while (p.x != end.x || p.y != end.y)
		{
			if (p.x < end.x)
			{
				p.x++;
			}
			if (p.x > end.x)
			{
				p.x--;
			}
			if (p.y < end.y)
			{
				p.y++;
			}
			if (p.y > end.y)
			{
				p.y--;
			}
			if (!IsValid(p,size))
			{
				return false;
			}
			path.Enqueue(p);
		}
		path.Enqueue(end);
		return true;
	}
	
	public static bool GetPath(Grid2 start, Grid2 end, out Queue<Grid2> path, Grid2 size)
	{
		path = new Queue<Grid2>();
		// Only the single target cell is tested here, whatever the footprint size.
		if (m_grid[end.x,end.y]) //Si el destino está ocupado no hay camino
		{	return false;} 
		FreeGrid(start, size);			//Libera el grid:: setea el espacio en false
		DiluteBFSMap(size);				//Reemplaza las celdas que están ocupadas con (-1) según el tamaño
		OccupyGrid(start, size);        //setea el espacio del jugador en true

		AnnotateBFSMap(end);            //Setea el espacio (-1) por 32767 y las libres con su distancia al destino

		Grid2 step = start;

        // Greedy walk down the distance map. GetDFSStep runs before the limit test, so at most 15
        // steps are enqueued. The walk stops early when no neighbour is lower or level, as at end,
        // whose distance is 0.
        for (int i = 0; GetDFSStep(ref step, size) && i < m_path_iteration_limit; ++i)
			path.Enqueue(step);
		
        if (path.Count > 0)
		{
			Grid2 f = path.Peek();
			if (f.x == start.x && f.y == start.y)
			{
				path.Dequeue();
			}
		}
		
		// True whenever at least one step was taken, even if the 15-step cap stopped the walk
		// before end.
		if (path.Count > 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Moves step to a random neighbour with a smaller distance, or failing that an equal one. The
	/// current cell is stamped Int16.MaxValue first, so the walk cannot pick it again. Candidates
	/// are the three cells at y + 1 and the two beside step; y - 1 is never considered.
	/// </summary>
	private static bool GetDFSStep(ref Grid2 step, Grid2 size)
	{
		short s = m_bfs_map[step.x, step.y];
		m_bfs_map[step.x, step.y] = Int16.MaxValue;
		
		//neighbours
		m_bfs_nodes.Clear();
		if (IsValid(new Grid2(step.x,step.y+1),size) && m_bfs_map[step.x,step.y+1] < s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x,step.y+1));
		}
		if (IsValid(new Grid2(step.x+1,step.y+1),size) && m_bfs_map[step.x+1,step.y+1] < s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x+1,step.y+1));
		}
		if (IsValid(new Grid2(step.x-1,step.y+1),size) && m_bfs_map[step.x-1,step.y+1] < s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x-1,step.y+1));
		}
		if (IsValid(new Grid2(step.x+1,step.y),size) && m_bfs_map[step.x+1,step.y] < s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x+1,step.y));
		}
		if (IsValid(new Grid2(step.x-1,step.y),size) && m_bfs_map[step.x-1,step.y] < s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x-1,step.y));
		}
		
		if (m_bfs_nodes.Count > 0)
		{
			// Random.Range with int arguments excludes the maximum, so r is 0 to Count - 1, and
			// the loop plus the final Dequeue take candidate r + 1; with 3 candidates and r = 2
			// the third is chosen.
			for (int r = UnityEngine.Random.Range(0,m_bfs_nodes.Count), i = 0; i < r; i++)
			{ 
				step = m_bfs_nodes.Dequeue();
			}
			step = m_bfs_nodes.Dequeue();
			return true;
		}
		
		//EL CÓDIGO ANTERIOR SE REPITE... es un segundo intento, pero ahora comparando SI SON IGUALES los valores.
		if (IsValid(new Grid2(step.x,step.y+1),size) && m_bfs_map[step.x,step.y+1] == s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x,step.y+1));
		}
		if (IsValid(new Grid2(step.x+1,step.y+1),size) && m_bfs_map[step.x+1,step.y+1] == s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x+1,step.y+1));
		}
		if (IsValid(new Grid2(step.x-1,step.y+1),size) && m_bfs_map[step.x-1,step.y+1] == s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x-1,step.y+1));
		}
		if (IsValid(new Grid2(step.x+1,step.y),size) && m_bfs_map[step.x+1,step.y] == s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x+1,step.y));
		}
		if (IsValid(new Grid2(step.x-1,step.y),size) && m_bfs_map[step.x-1,step.y] == s)
		{
			m_bfs_nodes.Enqueue(new Grid2(step.x-1,step.y));
		}
		if (m_bfs_nodes.Count > 0)
		{            //crea un numero aleatorio para escoger una posicion de la cola.
			for (int r = UnityEngine.Random.Range(0,m_bfs_nodes.Count), i = 0; i < r; i++)
			{
				step = m_bfs_nodes.Dequeue();
			}	
			step = m_bfs_nodes.Dequeue();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collects the eight neighbours whose m_bfs_map value is not -1 and is lower than point's. The
	/// +x tests are bounded by m_grid_size.x - size.x, while the y tests ignore size.
	/// </summary>
	private static void GetValidNeighbours(Grid2 point, ref List<Grid2> neighbours, Grid2 size)   //Nunca lo usa.
	{
		if (point.y - 1 >= 0 && m_bfs_map[point.x,point.y-1] != -1 && m_bfs_map[point.x,point.y-1] < m_bfs_map[point.x,point.y]    						)
		{
			neighbours.Add(new Grid2(point.x,point.y-1));
		}
		if (point.x+1 < m_grid_size.x-size.x && point.y - 1 >= 0 && m_bfs_map[point.x+1,point.y-1] != -1 && 
            m_bfs_map[point.x+1,point.y-1] < m_bfs_map[point.x,point.y]    						)
                {
			neighbours.Add(new Grid2(point.x+1,point.y-1));
                }
		if (point.x-1 >= 0 && point.y - 1 >= 0 && m_bfs_map[point.x-1,point.y-1] != -1 && 
            m_bfs_map[point.x-1,point.y-1] < m_bfs_map[point.x,point.y]    						)
                {
			neighbours.Add(new Grid2(point.x-1,point.y-1));
                }
		if (point.x + 1 < m_grid_size.x-size.x && m_bfs_map[point.x+1,point.y] != -1 && m_bfs_map[point.x+1,point.y] < m_bfs_map[point.x,point.y]	)
		{
			neighbours.Add(new Grid2(point.x+1,point.y));
		}
		if (point.x - 1 >= 0 && m_bfs_map[point.x-1,point.y] != -1 && m_bfs_map[point.x-1,point.y] < m_bfs_map[point.x,point.y]    						)
		{
			neighbours.Add(new Grid2(point.x-1,point.y));
		}
		
		if (point.y + 1 < m_grid_size.y && m_bfs_map[point.x,point.y+1] != -1 && m_bfs_map[point.x,point.y+1] < m_bfs_map[point.x,point.y]	)
		{
			neighbours.Add(new Grid2(point.x,point.y+1));
		}
		if (point.x+1 < m_grid_size.x-size.x && point.y+1 < m_grid_size.y && m_bfs_map[point.x+1,point.y+1] != -1 && 
            m_bfs_map[point.x+1,point.y+1] < m_bfs_map[point.x,point.y])
                {
			neighbours.Add(new Grid2(point.x+1,point.y+1));
                }
		if (point.x-1 >= 0 && point.y+1 < m_grid_size.y && m_bfs_map[point.x-1,point.y+1] != -1 && 
            m_bfs_map[point.x-1,point.y+1] < m_bfs_map[point.x,point.y])
                {
			neighbours.Add(new Grid2(point.x-1,point.y+1));
                }
	}


	//Funciones de utileria
	//Coloca la posición relativa al centro del grid
	public static bool RelativeToCenter(ref int x, ref int y, Grid2 size)
	{
        
		// Turns x from an offset about the centre into a column: for width 9 and size 3, xc = 4 -
		// 1 = 3, so x = -1 becomes 2. y is only clamped.
		int xc = m_grid_size.x/2;		//podria usar en grid/2 - size/2
		xc -= size.x/2;
		x += xc;
		return ClampToGrid(ref x, ref y, size);
	}
	
	public static bool ClampToGrid(ref int x, ref int y, Grid2 size)
	{
		// Returns false if either coordinate had to move. The upper check runs before the lower
		// one, so a footprint wider than the grid ends at 0. With width 8 and size 2, x = 7
		// becomes 6.
		bool b = true;
		//Si está fuera del eje X
		if (x + size.x - 1 >= m_grid_size.x)
		{	x = m_grid_size.x-size.x; b = false;	}
        		//caso anterior 
            if (x < 0)
		{	x = 0; b = false;	}
		//Si está fuera del eje Y
		if (y + size.y - 1 >= m_grid_size.y)
		{	y = m_grid_size.y-size.y; b = false;	}
        		//caso anterior
        if (y < 0)
		{ 	y = 0; b = false;	}
		return b;
	}

	public static bool IsValid(Grid2 pos, Grid2 size)
	{
		// True when the whole footprint anchored at pos lies inside the grid; occupancy is not
		// looked at.
		if (pos.x + size.x -1 >= m_grid_size.x)
		    { return false;}
		if (pos.x < 0)
				{ return false;}
		if (pos.y + size.y -1 >= m_grid_size.y)
				{ return false;}
		if (pos.y < 0)
				{ return false;}
		return true;
	}
	
	/// <summary>
	/// Pushes node and recurses into the first positive neighbour with a lower value, trying
	/// diagonals before straight moves; it stops on a cell holding 1.
	/// </summary>
	private static void RebuildPathFromBFSMap(ref Stack<Grid2> path, Grid2 node)        //NUNCA SE USA
	{
		if (m_bfs_map[node.x,node.y] == 1)
		{
			return;
		}
		path.Push(node);
		if (node.x > 0 && node.y > 0 && m_bfs_map[node.x-1,node.y-1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x-1,node.y-1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x-1,node.y-1));
			return;
		}
		if (node.x < m_grid_size.x-1 && node.y < m_grid_size.y-1 && m_bfs_map[node.x+1,node.y+1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x+1,node.y+1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x+1,node.y+1));
			return;
		}
		if (node.x > 0 && node.y < m_grid_size.y-1  && m_bfs_map[node.x-1,node.y+1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x-1,node.y+1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x-1,node.y+1));
			return;
		}
		if (node.x < m_grid_size.x-1 && node.y > 0  && m_bfs_map[node.x+1,node.y-1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x+1,node.y-1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x+1,node.y-1));
			return;
		}
		if (node.x > 0 && m_bfs_map[node.x-1,node.y] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x-1,node.y] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x-1,node.y));
			return;
		}
		if (node.x < m_grid_size.x-1 && m_bfs_map[node.x+1,node.y] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x+1,node.y] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x+1,node.y));
			return;
		}
		if (node.y > 0 && m_bfs_map[node.x,node.y-1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x,node.y-1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x,node.y-1));
			return;
		}
		if (node.y < m_grid_size.y-1 && m_bfs_map[node.x,node.y+1] < m_bfs_map[node.x,node.y] && m_bfs_map[node.x,node.y+1] > 0)
		{
			RebuildPathFromBFSMap(ref path, new Grid2(node.x,node.y+1));
			return;
		}
	}

	private static void ClearBFSMap()
	{
		for (int i = 0; i < m_grid_size.x; i+=1)
		{
			for (int j = 0; j < m_grid_size.y; j+=1)
			{
				m_bfs_map[i,j] = 0;           
			}
		}
	}

					//Actualiza el bfs_map en base al kernel
	private static void DiluteBFSMap(Grid2 kernel)
	{
		// Every cell is scanned, the last columns and rows too. An occupied cell marks -1 on every
		// anchor whose footprint would cover it. Those anchors lie at or before it in scan order,
		// so a later free cell's 0 never erases a mark. With a 2 by 2 kernel, occupied (3,3)
		// blocks (3,3), (3,2), (2,3) and (2,2). A free anchor whose footprint runs past the grid
		// edge is marked -1 too.
		for (int i = 0; i < m_grid_size.x; i+=1)
		{
			for (int j = 0; j < m_grid_size.y; j+=1)
			{
				if (m_grid[i,j])
				{
					for (int pi = 0; pi < kernel.x && i - pi >= 0; pi+=1)
					{
						for (int pj = 0; pj < kernel.y && j - pj >= 0; pj+=1)
						{
							m_bfs_map[i-pi,j-pj] = -1;
						}
					}
				}
				else
				{
					m_bfs_map[i,j] = (short)((i + kernel.x > m_grid_size.x || j + kernel.y > m_grid_size.y) ? -1 : 0);
				}
			}
		}
	}

	private static void AnnotateBFSMap(Grid2 origin)
	{
		for (int i = 0; i < m_grid_size.x; i+=1)
	        {
			    for (int j = 0; j < m_grid_size.y; j+=1)
			    {   //las celdas ocupadas se bloquean y las libres reciben su distancia al origen
                    if (m_bfs_map[i,j] == -1)
					    {
						    m_bfs_map[i,j] = Int16.MaxValue;
					    }
					if (m_bfs_map[i,j] == 0)
					{
						int di = Mathf.Abs(origin.x - i);     //valor absoluto
						int dj = Mathf.Abs(origin.y - j);
						// Chebyshev distance, so a diagonal step costs the same as a straight one:
						// origin (2,5) and cell (4,1) give max(2,4) = 4.
						m_bfs_map[i,j] = (short)Mathf.Max(di,dj);   //f: la mayor distancia absoluta entre X e Y
					}
    		    }
	        }
	}

			
				//DEBUG
	public static void DebugDrawGridState()
	{
		for (int i = 0; i < m_grid_size.x; i++)
		{
			for (int j = 0; j < m_grid_size.y; j++)
			{
				// A renderer must be assigned for every cell; free cells show green and occupied
				// ones red.
				m_debug_locator_renderers[i,j].material.color = (!m_grid[i,j]) ? Color.green : Color.red;
			}
		}
	}
}
