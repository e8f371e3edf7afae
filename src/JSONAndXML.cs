/*
 * A small JSON reader turns text into nested Hashtables and ArrayLists, keeping every leaf value
 * as a string. XMLNode is a Hashtable that looks up nested values by paths joined with '>'.
 * ParseJSON reads the characters once, tracking the current object, the current list and a stack
 * of parents. Opening a container pushes its parent, and closing pops it back.
 */
using System.Collections;
using UnityEngine;


public class JSON:MonoBehaviour
{
	
	public static System.Collections.Hashtable ParseJSON(string json)

	{
		var item = new System.Collections.Hashtable();
		
		var stack = new System.Collections.ArrayList();
		var list = new System.Collections.ArrayList();

		System.Char quoteToken = "\""[0];
		bool inString = false;
		bool doneString = false;
		
		string s = string.Empty;
		string tag = string.Empty;

		bool isList = false;

		// The first and last characters are skipped, on the assumption that one outer pair of
		// braces wraps the text. For example, {"a":1} reads only "a":1.
		for (int i = 1; i < json.Length-1; i++){
			char c = json[i];
			
			if (c == quoteToken){
				if (inString) {
					inString = false;
					doneString = true;
				} else {
					inString = true;
					s ="";
				}
			} else if (inString){
				s += c;
			}	else if (c == "{"[0]) {
				if (!isList) {
					var newItem = new System.Collections.Hashtable();
					
					// The new object is stored under the key read before the colon. The parent is
					// then pushed so the matching close brace can restore it.
					item[tag]   = newItem;

					stack.Add(item);
					item = newItem;
					
					tag = string.Empty;
				} else {
					// Inside a list, an object becomes an element, and the list is pushed so the
					// close brace returns to it.
					var newItem = new System.Collections.Hashtable();
					list.Add(newItem);
					stack.Add(list);
					item = newItem;
					isList = false;
				}

			} else if (c == "["[0]) {
				if (isList) {
					var newList = new System.Collections.ArrayList();
					
					list.Add(newList);

					stack.Add(list);
					
					// For a list inside a list, the outer list is pushed and the inner list just
					// added as its last element becomes current.
					list = (System.Collections.ArrayList)list[list.Count-1];
				} else {
					var newList = new System.Collections.ArrayList();
				
					stack.Add(item);
					item[tag] = newList;

					list = newList;
				
					tag = string.Empty;
				}
				isList = true;
			} else if (c == "}"[0] || c == "]"[0]) {
				// Any pending value is flushed before closing. doneString also covers an empty
				// quoted string, where s stays empty.
				if (doneString || (s != string.Empty)) {
					if (isList) {
						list.Add(s);
					} else {
						item[tag]= s;
						tag = string.Empty;
					}
					
					doneString = false;
					s = string.Empty;
				}
				
				var o = stack[stack.Count-1];
				
				stack.RemoveAt(stack.Count-1);
				
				if (o is System.Collections.Hashtable) {
					item = (System.Collections.Hashtable)o;
					isList = false;
				} else {
					list = (System.Collections.ArrayList)o;
					isList = true;
				}
				
			} else if (c == ":"[0]){
				// A colon turns the text just read into the key for the next value.
				tag = s;
				doneString = false;
				s = string.Empty;
			} else if (c == ","[0]) {
				if (doneString || (s != string.Empty)) {
					if (isList) {
						list.Add(s);
					} else {
						item[tag]= s;
						tag = string.Empty;
					}

					doneString = false;
					s = string.Empty;
				}
			} else if (!char.IsWhiteSpace(c)) {
				// Unquoted characters, such as the digits of a number, go into the same buffer as
				// quoted text. Whitespace between tokens is skipped.
				s += c;
			}
			
		}

		// The last value, such as 1 in {"a":1}, is flushed here because the loop never reaches the
		// closing brace.
		if (doneString || (s != string.Empty)) {
			if (isList) {
				list.Add(s);
			} else {
				item[tag]= s;
				tag = string.Empty;
			}
			doneString = false;
		}
		return item;
	}
}

public class XMLNode : System.Collections.Hashtable
{
	public XMLNodeList GetNodeList(string path)
	{
		return (XMLNodeList)GetObject(path);
	}

	public XMLNode GetNode(string path)
	{
		return (XMLNode)GetObject(path);
	}
	
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}
	
	private object GetObject(string path)
	{
		// For example, "items>2>name" reads key items, then index 2 of that list, then key name of
		// that element.
		string[] tags = path.Split( new char[] { '>' });
	
		XMLNode item = this;
		XMLNodeList items = null;
		
		bool islist = false;

		for(int i = 0; i < tags.Length; i ++)
		{
			if (islist)
			{
				islist = false;
				// A segment after a list must be an integer index, since int.Parse throws
				// otherwise. The element found is cast to XMLNode.
				item = (XMLNode)items[int.Parse(tags[i])];
			}
			else
			{
				var o = item[tags[i]];

				if (o is System.Collections.ArrayList)
				{
					items = (XMLNodeList)o;
					islist = true;
				}	
				else
				{
					// A non-list value reached before the last segment ends the search early. That
					// value is returned and the matched part of the path is logged.
					if (i != tags.Length-1)
					{	
						string temppath = string.Empty;
					
						for (int j =0; j <= i; j++)
							temppath = temppath + ">" + tags[j];
					
						Debug.Log ("xml path search truncated. Wanted: "+path+" got: "+temppath);
					}
			
					return o;	
				}	
			}
		}
		
		// When the path ends on a list segment, the list itself is returned.
		if (islist) return items;
		
		
		return item;
	}
}

public class XMLNodeList:System.Collections.ArrayList
{


}
