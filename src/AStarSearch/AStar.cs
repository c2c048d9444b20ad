using System;
using System.Collections.Generic;

namespace AStarSearch
{

/// <summary>
/// Grid A* search over whole cells inside the game manager's x and z bounds. It returns the goal
/// node, or if the goal is unreachable the best closed node, walked back through parent links.
/// </summary>
public class AStar
	{
		private WelreNo.GameManager gameManager;
		private WelreNo.Unit unit;
		private Node startNode;
		private Node endNode;
		private List<Node> openList;
		private List<Node> closedList;

		public AStar(WelreNo.GameManager gm)
		{
			gameManager = gm;
			unit = null;
			startNode = null;
			endNode = null;
			openList = new List<Node> ();
			closedList = new List<Node> ();
		}

		public Node Find(WelreNo.Unit u, float xE, float yE)
		{
			unit = u;

			openList.Clear ();
			closedList.Clear ();
			// The start and the end are both truncated to int, so the search steps over whole cells
			// and can reach the goal.
			startNode= new Node ((int)u.transform.position.x, (int)u.transform.position.z, null, null, 1);
			endNode = new Node((int)xE, (int)yE, null, null, 1);

			openList.Add(startNode);

			while (openList.Count > 0) 
			{
				// The open list is kept sorted by f, so index 0 is the cheapest node.
				Node currentNode = openList [0];
				openList.RemoveAt (0);
				closedList.Insert (0, currentNode);
				// The overloaded == compares coordinates only.
				if (currentNode == endNode) 
				{
					__ClearNodes (currentNode);
					return currentNode;
				}
				__AppendChildren (currentNode);
			}

			// Open list exhausted without reaching the goal: falls back to a closed node chosen by
			// h and g.
			Node n = __GetBestNode ();
			__ClearNodes (n);
			return n;
		}

		private Node __GetBestNode() {
			Node n = null;
			foreach (Node cn in closedList ) {
				// Nodes with h or g equal to 0, meaning the goal or the start, never replace a
				// candidate.
				if( n == null || ( n.h >= cn.h && cn.h != 0 && n.g >= cn.g && cn.g != 0  ) )
					n = cn;
			}
			return n;
		}
		
		// For each child we contain
		private void __AppendChildren(Node n)
		{
			// iter1 is the step on y and iter2 the step on x; the 0,0 cell is skipped by jumping
			// iter2 to 1.
			for (float iter1 = -1; iter1 <= 1; iter1 ++) {
				for (float iter2 = -1; iter2 <= 1; iter2 ++) {
					if (iter1 == 0 && iter2 == 0) iter2 = 1;
					// The upper bounds are exclusive; the grid y coordinate is checked against the
					// z axis bounds at index 2.
					if(n.x + iter2 >= gameManager.xyzMin[0] &&
					   n.x + iter2 < gameManager.xyzMax[0] &&
					   n.y + iter1 >= gameManager.xyzMin[2]  &&
					   n.y + iter1 < gameManager.xyzMax[2] &&
					   __CheckDiag( n,iter2,iter1) && 
					   unit.moveHandler.CanMove(n.x+iter2,n.y+iter1) )
						__AddNode(n, n.x + iter2, n.y + iter1);
				}
			}
		}

		/// <summary>
		/// A diagonal step is allowed only when both orthogonal neighbours are walkable, so paths
		/// cannot cut corners.
		/// </summary>
		private bool __CheckDiag (Node n,float vX, float vY) {
			if (vX == 0 || vY == 0)
				return true;
			if (!unit.moveHandler.CanMove (n.x, n.y + vY))
				return false;
			if (!unit.moveHandler.CanMove (n.x + vX, n.y))
				return false;
			return true;
		}
		
		// Clear all node before n node
		private void __ClearNodes(Node n)
		{
			// Cuts the parent chain at the first node whose parent has g equal to 0, which is the
			// start node.
			for (Node n1 = n; n1.parent != null; n1 = n1.parent)
			{
				if (n1.parent.g == 0)
				{
					n1.parent = null;
					break;
				}
			}
		}

		/// <summary>
		/// Returns 1 if an open node at the same cell was improved, 0 if one exists but is not
		/// worse, and -1 if the cell is not open.
		/// </summary>
		private int __IsThereBetterNode(Node n)
		{
			//Check the openlist next to see if there is a better node.
			int index = openList.IndexOf (n);
			if( index != -1  )
			{   //if there is a node on the openlist equal to this one 
				//and if that node has a smaller value of g than this one
				Node bn = openList[index];
				if( n.g < bn.g )
				{
					bn.RecalculG( n.parent );
					openList.RemoveAt (index);
					__AddNodeToOpenListSorted( bn );
					return 1;
				}
				else  
					return 0;   //There is an equal node, but it's not better, ignore this name
			}
				
			//If we have indicated that this new node is worth adding, then add it
			return -1;
		}
		
		// Add this new node to our open list so we can possibly search it later
		private void __AddNode(Node n,float x, float y)
		{
			// IndexOf uses the overridden Equals, so matching is by coordinates.
			Node nn = new Node(x,y, n, endNode,1);
			
			//Check to see if we aren't already checking this node,
			// and that we aren't already finished checking it
			if( __IsThereBetterNode(nn) == -1 && closedList.IndexOf(nn) == -1)
				__AddNodeToOpenListSorted( nn );
		}

		private void __AddNodeToOpenListSorted(Node n)
		{
			// Inserted before the first node with a strictly greater f, so nodes with equal f keep
			// insertion order.
			for (int i = 0; i < openList.Count; i++) 
			{
				if(openList[i].f > n.f)
				{
					openList.Insert(i, n);
					return;
				}
			}
			openList.Add(n);
		}

	}



	/// <summary>
	/// Search node; equality and == compare x and y only, but GetHashCode is reference based.
	/// </summary>
	public class Node
	{
		public Node(float x, float y, Node p, Node t, float costRate) 
		{
			parent = p;
			this.x = x;
			this.y = y;
			f = g = h = 0;

			// A straight step adds 10 times costRate, a diagonal one 14 times costRate.
			if (p != null) {
			   if(this.x == p.x || this.y == p.y)
				g = p.g+10 * costRate;
			   else 
				g = p.g + 14 * costRate;
		   }

			// Octile distance: with dx = 3 and dy = 1, h = 14*1 + 10*2 = 34.
			if (t != null) {
				float diffX = Math.Abs (this.x - t.x);
				float diffY = Math.Abs (this.y - t.y);
				if (diffX > diffY)
					h = 14 * diffY + 10 * (diffX - diffY);
				else
					h = 14 * diffX + 10 * (diffY - diffX);
			}

			f = g + h;
		}

		public Node parent { get; set; }

		public float x { get; private set; }

		public float y { get; private set; }

		public float f { get; private set; }

		public float g { get; private set; }  //TOTAL cost of this node
		public float h { get; private set; } //heuristic, estimate how close to the goal.



		public override bool Equals (object obj)
		{
			Node n = obj as Node;
			if (n == null)
				return false;

			return n.x == x && n.y == y;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		//recalcul when the node is already set
		public void RecalculG(Node p)
		{
			// The constructor's rule with a costRate of 1: a straight step adds 10, a diagonal one 14.
			parent = p;
			if(x != parent.x && y != parent.y)
				g = parent.g + 14;
			else
				g = parent.g + 10;
			f = g + h;
		}

		public static bool operator== (Node a , Node b) {
			if (ReferenceEquals (a, b))
				return true;
			if ((object)a == null || (object)b == null)
				return false;
			return( a.x == b.x && a.y == b.y );
		}

		public static bool operator!= (Node a, Node b) {
			return !( a == b );
		}
	
	}



}
