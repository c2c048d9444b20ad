/*
 * Declares a single parameterless Convert method returning a string.
 */
using System;

namespace WelreNo.Conditions
{
	interface IConverter
	{
		string Convert();
	}
}
