/*
 * Builds and parses a flat key-value text message. Every value is stored as a string. ToString
 * joins the sender and each key and value with a fixed separator, and GetMessageObject splits such
 * a string back. A sender p1 with click_time 12.5 becomes p1, separator, click_time, separator,
 * 12.5.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class OMMessage
	{
		private const string ItemSeperator = "-`#";
	
		public string sender;
		
		private Dictionary<String, String> content;
		
				public OMMessage ()
				{
						sender = string.Empty;
						content = new Dictionary<String, String>();
				}
		
		public OMMessage(String sender){
			this.sender = sender;
			content = new Dictionary<String, String>();
		}
		
		public void AddString(String key, String valueToStore){
			// Dictionary.Add throws on a key already present, so each key may be added only once.
			content.Add(key, valueToStore);
		}
		
		public String GetString(String key, string defaultValue = ""){
			if (content != null && content.ContainsKey(key)){
				return content[key];
			}
			return defaultValue;
		}
		
		public void AddInteger(String key, Int32 valueToStore){
			content.Add(key, valueToStore.ToString());
		}
		
		public Int32 GetInteger(String key, Int32 defaultValue = -1){
			if (content != null && content.ContainsKey(key)){
				// Int32.Parse throws if the stored text is not a number.
				return Int32.Parse(content[key]);
			}
			return defaultValue;
		}
		
		public void AddDouble(String key, Double valueToStore){
			content.Add(key, valueToStore.ToString());
		}
		
		public Double GetDouble(String key, Double defaultValue = -1){
			if (content != null && content.ContainsKey(key)){
				return Double.Parse(content[key]);
			}
			return defaultValue;
		}		
		
		public void AddBoolean(String key, Boolean valueToStore){
			content.Add(key, valueToStore.ToString());
		}
		
		public Boolean GetBoolean(String key, Boolean defaultValue = false){
			if (content != null && content.ContainsKey(key)){
				return Boolean.Parse(content[key]);
			}
			return defaultValue;
		}

		public override string ToString()
		{
			if (content != null){
				if (content.Count > 0){
					StringBuilder sb = new StringBuilder();
					sb.Append(sender);
					foreach(KeyValuePair<String, String> pair in content){
						// Keys and values must not contain the separator, or the split on reading
						// yields shifted pairs.
						sb.Append(ItemSeperator + pair.Key + ItemSeperator + pair.Value);
					}
					
					return sb.ToString();
				}
				else{
					// With no pairs the text is just the sender, which parses back to a message
					// with an empty content.
					return sender;
				}
			}
			else{
				return string.Empty;
			}
		}
		
		public static OMMessage GetMessageObject(String strMessage){
			if (strMessage != null && !strMessage.Equals(string.Empty)){
				string[] items = Regex.Split(strMessage, ItemSeperator);
				if (items != null && items.Length > 0){
					OMMessage message = new OMMessage(items[0]);
					if (items.Length > 2){
						// Items after the sender are read in pairs, and a trailing item without a
						// partner is dropped.
						for (int index = 1; index < items.Length - 1; index+=2){
							message.AddString(items[index], items[index + 1]);
						}
					}
					
					return message;
				}
				else{
					return new OMMessage(strMessage);
				}
			}			
			else{
				// A null or empty string gives null, not an empty message.
				return null;
			}
		}
	}
