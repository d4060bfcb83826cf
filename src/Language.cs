 
 /// <summary>
 /// NULL = -1 marks unset, so EN is 0 and each later language is one more.
 /// </summary>
 public enum Language {
	NULL = -1,  //Language was not set.
	EN,	//英文
	ES,	//西班牙文
	DE,	//德文
	FR,	//法文
	IT,	//意大利文
	PT,	//葡萄牙文
	SE,	//瑞典文
	TR,	//土耳其文
	RU,	//俄文
	UA,	//乌克兰文
	CH,	//简体中文
	PT_BR,	//葡萄牙文（巴西）
	PL,	//波兰文
	KR,	//韩文
	HU,	//匈牙利文
	JP,	//日文
	NL,	//荷兰文
	HB,	//希伯来文
	KY	//吉尔吉斯文
 }
