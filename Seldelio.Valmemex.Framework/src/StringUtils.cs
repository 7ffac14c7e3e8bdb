/*
 * Declares a sealed class whose only member is an empty public constructor.
 */
using System.Runtime.CompilerServices;

namespace Seldelio.Valmemex.Framework
{
	public sealed class StringUtils
	{
		public StringUtils()
		{
		}
	}
}
