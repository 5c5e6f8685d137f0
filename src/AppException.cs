/*
 * Exception type with the standard empty, message, and message-plus-inner-exception constructors.
 */
using System;

public sealed class AppException : Exception
{
	public AppException()
	{
	}

	public AppException(string message)
		: base(message)
	{
	}

	public AppException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
