/*
 * Builds one named news item per row of the News CSV and returns a random item's name as a
 * headline.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsItem : Item {

}

public class NewsManager : ItemManager<NewsManager, NewsItem> {

	NewsItem[] newsArray;

	public override void Load() {
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("News")) {		
			GameObject newsObj = new GameObject();
			newsObj.transform.parent = gameObject.transform;
			NewsItem newsItem = newsObj.AddComponent<NewsItem>();
			string newsName = data[Constants.CSV_KEY_ITEM];
			newsObj.name = newsItem.itemName = newsName;

			AddItem(newsItem);
		}

		// Copies the loaded items into an array once, so GetRandomNews can draw from it without
		// rebuilding a list.
		newsArray = new NewsItem[items.Values.Count];
		items.Values.CopyTo(newsArray, 0);

		base.Load();
	}

	public string GetRandomNews() {
		NewsItem newsItem = Macro.RandomFromArray<NewsItem>(newsArray);
		return newsItem.itemName;
	}

}
