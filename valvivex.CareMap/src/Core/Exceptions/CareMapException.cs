/*
 * Exception that carries a CodeException value with its message, so callers can report the code.
 */
using System;
namespace valvivex.CareMap.Core.Exceptions
{
	public class CareMapException : Exception
	{
		public CodeException Code { get; }

		public CareMapException(CodeException code, string message)
			: base(message)
		{
			Code = code;
		}
	}
}
