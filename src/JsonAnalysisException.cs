/*
 * Exception type for table data parsing errors, with an optional message.
 */
using System;

/// <summary>
/// Csv和Xml解析Table表的数据时会抛出此异常
/// </summary>
public class JsonAnalysisException : Exception
{
	public JsonAnalysisException()
	{
	}

	public JsonAnalysisException(string excptionMessage)
		: base(excptionMessage)
	{
	}
}
