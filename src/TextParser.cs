/*
 * Expands {command} placeholders using the shared variables table. A command is a variable name, a
 * number, or condition?then:else, whose chosen branch is parsed again so it can hold nested
 * commands. CheckCondition compares two operands that GetVariable resolves.
 */
using System;
using System.Collections.Generic;

public static class TextParser
{
	public static readonly Dictionary<string, object> variables = new Dictionary<string, object>();
	
	public static string Parse(string data)
	{
		string output = string.Empty;
		string command = string.Empty;
		
		int i = 0;
		// Brace depth inside a command: nested braces stay part of it, and only a closing brace at
		// depth zero ends it.
		int parenthses = 0;
		bool isCommand = false;
		
		while (i < data.Length)
		{
			if (!isCommand)
			{
				if (data[i] == '{')
				{
					isCommand = true;
				}
				else
				{
					output += data[i];
				}
			}
			else
			{
				if (data[i] == '}' && parenthses == 0)
				{
					output += GetVariable(command);
					
					command = string.Empty;
					isCommand = false;
				}
				else
				{
					
					if (data[i] == '{')
					{
						parenthses++;
					}
					else if (data[i] == '}')
					{
						parenthses--;
					}
					
					command += data[i];
				}
			}
			
			i++;
		}
		
		// An opening brace that never closes makes the whole text fail.
		if (isCommand)
		{
			throw new Exception("Command found in data, but can not isolate it.");
		}
		
		return output;
	}
	
	private static object GetVariable(string command)
	{
		int conditionPos = command.IndexOf('?');
		if(conditionPos != -1)
		{
			// Only the first colon after the question mark splits the branches, as in
			// "score=3?Top:Low".
			int secondConditionPos = command.IndexOf(':', conditionPos);
			if (secondConditionPos == -1) 
			{
				throw new Exception("No separator found in ternary operation.");
			}
			if(CheckCondition(command.Substring(0, conditionPos)))
			{
				return Parse(command.Substring(conditionPos + 1, secondConditionPos - conditionPos - 1));
			}
			else
			{
				return Parse(command.Substring(secondConditionPos + 1));
			}
		}
		
		// A command that does not start with a letter is read as a number, or gives null if it
		// does not parse.
		if(!((command[0]>='a' && command[0]<='z') || (command[0]>='A' && command[0]<='Z')))
		{
			float value;
			if(float.TryParse(command, out value))
			{
				return value;
			}
			else
			{
				return null;
			}
		}
		
		try
		{
			return variables[command];
		}
		catch{}
		
		return null;
	}
	
	private static bool CheckCondition(string condition)
	{
		const bool equal = true;
		// The operator is the first '!' or '=', a single character. Everything before it is the
		// left operand and everything after it is the right operand.
		int opPos = condition.IndexOfAny(new char[] { '!', '=' });
		if(opPos!=-1)
		{
			string left = condition.Substring(0, opPos);
			string right = condition.Substring(opPos + 1);
			object leftObject = null;
			object rightObject = null;
			
			if (left.Length > 0)
			{
				leftObject = GetVariable(left);
				if (leftObject == null) 
				{
					throw new Exception("Null left operand condition.");
				}
			}
			
			if (right.Length > 0)
			{
				rightObject = GetVariable(right);
				if (rightObject == null) 
				{
					throw new Exception("Null right operand condition.");
				}
			}
			
			if (leftObject != null && rightObject != null)
			{
				// Both sides must have the same runtime type, so a variable compared with a
				// literal must hold a float: a stored int 3 against "3" throws.
				if (leftObject.GetType() == rightObject.GetType())
				{
					if (condition[opPos] == '=')
					{
						return (leftObject.Equals(rightObject)) == equal;
						
					}
					else if (condition[opPos] == '!')
					{
						return !leftObject.Equals(rightObject);
					}
				}
				throw new Exception("Operands have different type. Can't compare them.");
			}
			else
			{
				throw new Exception("An operand is null. Can't go further.");
			}
		}
		else
		{
			throw new Exception("Operator not found in condition.");
		}			
	}
}
