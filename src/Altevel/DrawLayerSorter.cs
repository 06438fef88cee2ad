/*
 * Copies the serialized sorting layer ID and sorting order onto the required Renderer in Awake, so
 * changes to these fields after Awake are not reapplied.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Altevel
{
	[RequireComponent(typeof(Renderer))]
	public class DrawLayerSorter : MonoBehaviour
	{
		private Renderer drawRenderer;

		[HideInInspector]
		public int SortingLayerID;

		[HideInInspector]
		public int SelectedIndex;

		[HideInInspector]
		public int SortingOrder;

		public Renderer DrawRenderer => MonoExt.GetComponent(this, ref drawRenderer);

		/// <summary>
		/// Subclasses that override this must call base.Awake to keep the sorting applied.
		/// </summary>
		protected virtual void Awake()
		{
			DrawRenderer.sortingLayerID = SortingLayerID;
			DrawRenderer.sortingOrder = SortingOrder;
		}
	}
}
