/*
 * Stores a tooltip string for a string field; the tooltip is set once in the constructor and
 * cannot change afterwards.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
	/// <summary>
	/// Force a string to display without line breaks
	/// </summary>
	public class SingleLineAttribute : PropertyAttribute
	{
		public SingleLineAttribute(string tooltip)
		{
			this.Tooltip = tooltip;
		}

		/// <summary>
		/// string tooltip
		/// </summary>
		public string Tooltip { get; private set; }
	}
}
