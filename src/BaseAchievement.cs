/*
 * Builds achievement objects one at a time in a fixed display sequence and tracks each one's
 * progress and reward. A static list, filled once by InitOrder, maps a position (NEXT_ID) to an
 * achievement number. Create takes the number at NEXT_ID and passes it to CreateByNumber, which
 * picks the subclass, applies any crystal reward, loads localized text and calls Init; Create then
 * moves NEXT_ID on through GameSave. Subclasses report progress through the virtual Init,
 * GameStart, Update and OnWeaponAttack hooks, and callers read GetGrogress and IsCompleted.
 * NEXT_ID, the order list and its built flag are static, so every caller of Create shares one
 * cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BaseAchievement
{
	#region Achievement Names
	
	/// <summary>
	/// Achievement numbers. They serve as the switch cases in CreateByNumber and as the suffix of
	/// the localization keys. A number is not the display position; the position comes from the
	/// achievement's place in ACHIEVEMENTS_ORDER.
	/// </summary>
	public const int ACH1 = 1;
	public const int ACH2 = 2;
	public const int ACH3 = 3;
	public const int ACH4 = 4;
	public const int ACH5 = 5;
	public const int ACH6 = 6;
	public const int ACH7 = 7;
	public const int ACH8 = 8;
	public const int ACH9 = 9;
	public const int ACH10 = 10;
	public const int ACH11 = 11;
	public const int ACH12 = 12;
	public const int ACH13 = 13;
	public const int ACH14 = 14;
	public const int ACH15 = 15;
	public const int ACH16 = 16;
	public const int ACH17 = 17;
	public const int ACH18 = 18;
	public const int ACH19 = 19;
	public const int ACH20 = 20;
	public const int ACH21 = 21;
	public const int ACH22 = 22;
	public const int ACH23 = 23;
	public const int ACH24 = 24;
	public const int ACH25 = 25;
	public const int ACH26 = 26;
	public const int ACH27 = 27;
	public const int ACH28 = 28;
	public const int ACH29 = 29;
	public const int ACH30 = 30;
	public const int ACH31 = 31;
	public const int ACH32 = 32;
	public const int ACH33 = 33;
	public const int ACH34 = 34;
	public const int ACH35 = 35;
	public const int ACH36 = 36;
	public const int ACH37 = 37;
	public const int ACH38 = 38;
	public const int ACH39 = 39;
	public const int ACH40 = 40;
	public const int ACH41 = 41;
	public const int ACH42 = 42;
	public const int ACH43 = 43;
	public const int ACH44 = 44;
	public const int ACH45 = 45;
	public const int ACH46 = 46;
	public const int ACH47 = 47;
	public const int ACH48 = 48;
	public const int ACH49 = 49;
	public const int ACH50 = 50;
	public const int ACH51 = 51;
	public const int ACH52 = 52;
	public const int ACH53 = 53;
	public const int ACH54 = 54;
	public const int ACH55 = 55;
	public const int ACH56 = 56;
	public const int ACH57 = 57;
	public const int ACH58 = 58;
	public const int ACH59 = 59;
	public const int ACH60 = 60;
	public const int ACH61 = 61;
	public const int ACH62 = 62;
	public const int ACH63 = 63;
	public const int ACH64 = 64;
	public const int ACH65 = 65;
	public const int ACH66 = 66;
	public const int ACH67 = 67;
	public const int ACH68 = 68;
	public const int ACH69 = 69;
	public const int ACH70 = 70;
	public const int ACH71 = 71;
	public const int ACH72 = 72;
	public const int ACH73 = 73;
	public const int ACH74 = 74;
	public const int ACH75 = 75;
	public const int ACH76 = 76;
	public const int ACH77 = 77;
	public const int ACH78 = 78;
	public const int ACH79 = 79;
	public const int ACH80 = 80;
	public const int ACH81 = 81;
	public const int ACH82 = 82;
	public const int ACH83 = 83;
	public const int ACH84 = 84;
	public const int ACH85 = 85;
	public const int ACH86 = 86;
	public const int ACH87 = 87;
	public const int ACH88 = 88;
	public const int ACH89 = 89;
	public const int ACH90 = 90;
	public const int ACH91 = 91;
	public const int ACH92 = 92;
	public const int ACH93 = 93;
	public const int ACH94 = 94;
	public const int ACH95 = 95;
	public const int ACH96 = 96;
	public const int ACH97 = 97;
	public const int ACH98 = 98;
	public const int ACH99 = 99;
	public const int ACH100 = 100;
	public const int ACH101 = 101;
	public const int ACH102 = 102;
	public const int ACH103 = 103;
	public const int ACH104 = 104;
	public const int ACH105 = 105;
	public const int ACH106 = 106;
	public const int ACH107 = 107;
	public const int ACH108 = 108;
	public const int ACH109 = 109;
	public const int ACH110 = 110;
	public const int ACH111 = 111;
	public const int ACH112 = 112;
	public const int ACH113 = 113;
	public const int ACH114 = 114;
	public const int ACH115 = 115;
	public const int ACH116 = 116;
	public const int ACH117 = 117;
	public const int ACH118 = 118;
	public const int ACH119 = 119;
	public const int ACH120 = 120;
	public const int ACH121 = 121;
	public const int ACH122 = 122;
	public const int ACH123 = 123;
	public const int ACH124 = 124;
	public const int ACH125 = 125;
	public const int ACH126 = 126;
	public const int ACH127 = 127;
	public const int ACH128 = 128;
	public const int ACH129 = 129;
	public const int ACH130 = 130;
	public const int ACH131 = 131;
	/// <summary>
	/// 132 is one more than the highest number above, ACH131.
	/// </summary>
	public const int TOTAL_ACHIEVEMENTS = 132;
	
	#endregion
	
	/// <summary>
	/// Display sequence. The index is the position shown to the player (m_id) and the value is the
	/// achievement number (m_number). InitOrder fills it and Create reads it at NEXT_ID. It is
	/// public and mutable, so any edit to it changes which achievement Create returns for each
	/// position.
	/// </summary>
	public static List<int> ACHIEVEMENTS_ORDER = new List<int>();
	/// <summary>
	/// Keeps InitOrder to a single build. ResetNextID clears it, so the next Create rebuilds the
	/// list.
	/// </summary>
	private static bool ORDER_INITED = false;
	
	/// <summary>
	/// Reward currency codes, compared against m_rewardType. The factory assigns CRYSTALS to the
	/// cases that override the reward.
	/// </summary>
	public const int COINS = 1;
	public const int CRYSTALS = 2;
	
	/// <summary>
	/// In this class only ForceComplete sets it, but it is protected, so subclasses can set it too.
	/// IsCompleted reads it, and GUIAchievement checks it every frame to decide when to pay the
	/// reward.
	/// </summary>
	protected bool m_completed;
	/// <summary>
	/// Localized title and description, filled by CreateByNumber from the keys "ach_&lt;number&gt;"
	/// and "ach_&lt;number&gt;_description".
	/// </summary>
	public string m_name;
	public string m_description;
	/// <summary>
	/// Position in ACHIEVEMENTS_ORDER, not the achievement number. The GUI shows it plus one and
	/// passes it to GameSave.CompleteAchievement. Example: position 1 holds ACH128, so m_id is 1
	/// while m_number is 128.
	/// </summary>
	public int m_id;
	/// <summary>
	/// The achievement number (an ACH constant), used to build the localization keys. Create sets
	/// it after CreateByNumber returns, so it is still 0 while Init runs.
	/// </summary>
	public int m_number;
	
	/// <summary>
	/// Numerator for GetGrogress. It and m_maxProgress are protected, so only this class and its
	/// subclasses can change them.
	/// </summary>
	protected float m_curProgress;
	/// <summary>
	/// Defaults to COINS with m_reward = 470 - 300 = 170. CreateByNumber switches selected numbers
	/// to 1 crystal. The GUI pays COINS through IncDollars and any other type through IncEuros.
	/// </summary>
	public int m_rewardType = COINS;
	public int m_reward = 470-300;
	/// <summary>
	/// Denominator for GetGrogress. With the default of 1.0, m_curProgress is read directly as a
	/// fraction.
	/// </summary>
	protected float m_maxProgress = 1.0f;
	
	public BaseAchievement()
	{
	}

	/// <summary>
	/// Empty here. CreateByNumber calls it as its last step, after the reward, id, name and
	/// description are set. GUIAchievement.Reset calls it again on the current achievement.
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// Empty hook; GUIAchievement.StartGame forwards to it for the current achievement.
	/// </summary>
	public virtual void GameStart()
	{
	}

	/// <summary>
	/// Empty hook. GUIAchievement calls it every frame outside sandbox mode, just before it reads
	/// progress and completion.
	/// </summary>
	public virtual void Update()
	{
	}

	/// <summary>
	/// Builds ACHIEVEMENTS_ORDER, then asks GameSave for the starting cursor. The order of the Add
	/// calls below is the order players see. Inserting or moving a line shifts the position (m_id)
	/// of every later achievement, and m_id is the value passed to GameSave.CompleteAchievement.
	/// </summary>
	private static void InitOrder()
	{
		// Returns at once after the first build, so repeated Create calls neither rebuild nor
		// duplicate the list.
		if (ORDER_INITED)
			return;

		ORDER_INITED = true;
		// Clearing first prevents duplicate entries when ResetNextID has cleared the flag and the
		// list is built again.
		ACHIEVEMENTS_ORDER.Clear();
		
		// Positions follow Add order: ACH1 is position 0, ACH128 position 1, ACH2 position 2, and
		// so on.
		ACHIEVEMENTS_ORDER.Add(ACH1);

		ACHIEVEMENTS_ORDER.Add(ACH128);
		ACHIEVEMENTS_ORDER.Add(ACH2);
		ACHIEVEMENTS_ORDER.Add(ACH3);
		ACHIEVEMENTS_ORDER.Add(ACH131);				
		ACHIEVEMENTS_ORDER.Add(ACH5);
		ACHIEVEMENTS_ORDER.Add(ACH97);
		ACHIEVEMENTS_ORDER.Add(ACH121);
		ACHIEVEMENTS_ORDER.Add(ACH6);						
		ACHIEVEMENTS_ORDER.Add(ACH98);
		ACHIEVEMENTS_ORDER.Add(ACH9);
		ACHIEVEMENTS_ORDER.Add(ACH122);
		
		ACHIEVEMENTS_ORDER.Add(ACH10);
		ACHIEVEMENTS_ORDER.Add(ACH11);
		ACHIEVEMENTS_ORDER.Add(ACH25);
		ACHIEVEMENTS_ORDER.Add(ACH26);
		ACHIEVEMENTS_ORDER.Add(ACH29);
		ACHIEVEMENTS_ORDER.Add(ACH73);
		
		ACHIEVEMENTS_ORDER.Add(ACH13);
		ACHIEVEMENTS_ORDER.Add(ACH14);
		ACHIEVEMENTS_ORDER.Add(ACH33);
		ACHIEVEMENTS_ORDER.Add(ACH123);
		ACHIEVEMENTS_ORDER.Add(ACH61);
		ACHIEVEMENTS_ORDER.Add(ACH62);
		
		ACHIEVEMENTS_ORDER.Add(ACH21);
		ACHIEVEMENTS_ORDER.Add(ACH22);
		ACHIEVEMENTS_ORDER.Add(ACH23);
		ACHIEVEMENTS_ORDER.Add(ACH107);
		ACHIEVEMENTS_ORDER.Add(ACH106);
		ACHIEVEMENTS_ORDER.Add(ACH124);
		
		ACHIEVEMENTS_ORDER.Add(ACH37);
		ACHIEVEMENTS_ORDER.Add(ACH113);
		ACHIEVEMENTS_ORDER.Add(ACH115);
		ACHIEVEMENTS_ORDER.Add(ACH93);
		ACHIEVEMENTS_ORDER.Add(ACH95);
		ACHIEVEMENTS_ORDER.Add(ACH55);
		ACHIEVEMENTS_ORDER.Add(ACH54);
		
		ACHIEVEMENTS_ORDER.Add(ACH118);
		ACHIEVEMENTS_ORDER.Add(ACH117);
		ACHIEVEMENTS_ORDER.Add(ACH119);
		ACHIEVEMENTS_ORDER.Add(ACH90);
		ACHIEVEMENTS_ORDER.Add(ACH91);
		ACHIEVEMENTS_ORDER.Add(ACH109);
		ACHIEVEMENTS_ORDER.Add(ACH112);
		ACHIEVEMENTS_ORDER.Add(ACH110);
		ACHIEVEMENTS_ORDER.Add(ACH111);
		ACHIEVEMENTS_ORDER.Add(ACH125);
		ACHIEVEMENTS_ORDER.Add(ACH81);
		ACHIEVEMENTS_ORDER.Add(ACH101);
		ACHIEVEMENTS_ORDER.Add(ACH103);
		
		ACHIEVEMENTS_ORDER.Add(ACH69);
		ACHIEVEMENTS_ORDER.Add(ACH70);
		ACHIEVEMENTS_ORDER.Add(ACH71);
		ACHIEVEMENTS_ORDER.Add(ACH57);
		ACHIEVEMENTS_ORDER.Add(ACH58);	
		
		ACHIEVEMENTS_ORDER.Add(ACH17);
		ACHIEVEMENTS_ORDER.Add(ACH18);
		ACHIEVEMENTS_ORDER.Add(ACH41);
		ACHIEVEMENTS_ORDER.Add(ACH42);
		ACHIEVEMENTS_ORDER.Add(ACH77);
		ACHIEVEMENTS_ORDER.Add(ACH50);
		ACHIEVEMENTS_ORDER.Add(ACH49);
		ACHIEVEMENTS_ORDER.Add(ACH51);
		ACHIEVEMENTS_ORDER.Add(ACH43);
		ACHIEVEMENTS_ORDER.Add(ACH85);
		ACHIEVEMENTS_ORDER.Add(ACH126);
		ACHIEVEMENTS_ORDER.Add(ACH86);
		ACHIEVEMENTS_ORDER.Add(ACH87);	
		ACHIEVEMENTS_ORDER.Add(ACH45);
		ACHIEVEMENTS_ORDER.Add(ACH47);
		ACHIEVEMENTS_ORDER.Add(ACH46);
		ACHIEVEMENTS_ORDER.Add(ACH67);
		ACHIEVEMENTS_ORDER.Add(ACH105);
		ACHIEVEMENTS_ORDER.Add(ACH30);
		
		ACHIEVEMENTS_ORDER.Add(ACH7);
		ACHIEVEMENTS_ORDER.Add(ACH15);
		ACHIEVEMENTS_ORDER.Add(ACH31);
		ACHIEVEMENTS_ORDER.Add(ACH34);
		ACHIEVEMENTS_ORDER.Add(ACH38);
		ACHIEVEMENTS_ORDER.Add(ACH53);
		ACHIEVEMENTS_ORDER.Add(ACH66);
		ACHIEVEMENTS_ORDER.Add(ACH78);
		ACHIEVEMENTS_ORDER.Add(ACH79);
		ACHIEVEMENTS_ORDER.Add(ACH82);
		ACHIEVEMENTS_ORDER.Add(ACH94);
		ACHIEVEMENTS_ORDER.Add(ACH99);		
		ACHIEVEMENTS_ORDER.Add(ACH104);
		ACHIEVEMENTS_ORDER.Add(ACH114);		
		ACHIEVEMENTS_ORDER.Add(ACH52);
		ACHIEVEMENTS_ORDER.Add(ACH44);
		ACHIEVEMENTS_ORDER.Add(ACH24);
		ACHIEVEMENTS_ORDER.Add(ACH16);
		
		ACHIEVEMENTS_ORDER.Add(ACH4);
		ACHIEVEMENTS_ORDER.Add(ACH20);
		ACHIEVEMENTS_ORDER.Add(ACH120);
		ACHIEVEMENTS_ORDER.Add(ACH32);
		ACHIEVEMENTS_ORDER.Add(ACH100);
		ACHIEVEMENTS_ORDER.Add(ACH76);
		ACHIEVEMENTS_ORDER.Add(ACH75);
		ACHIEVEMENTS_ORDER.Add(ACH88);
		ACHIEVEMENTS_ORDER.Add(ACH48);
		ACHIEVEMENTS_ORDER.Add(ACH72);
		ACHIEVEMENTS_ORDER.Add(ACH92);
		ACHIEVEMENTS_ORDER.Add(ACH64);
		ACHIEVEMENTS_ORDER.Add(ACH12);
		ACHIEVEMENTS_ORDER.Add(ACH56);
		ACHIEVEMENTS_ORDER.Add(ACH108);
		ACHIEVEMENTS_ORDER.Add(ACH68);
		
		ACHIEVEMENTS_ORDER.Add(ACH96);
		
		ACHIEVEMENTS_ORDER.Add(ACH36);
		
		ACHIEVEMENTS_ORDER.Add(ACH40);
		ACHIEVEMENTS_ORDER.Add(ACH116);
		ACHIEVEMENTS_ORDER.Add(ACH84);
		
		ACHIEVEMENTS_ORDER.Add(ACH8);
		
		ACHIEVEMENTS_ORDER.Add(ACH28);
		ACHIEVEMENTS_ORDER.Add(ACH60);
		ACHIEVEMENTS_ORDER.Add(ACH80);
		
		ACHIEVEMENTS_ORDER.Add(ACH130);		
		
		ACHIEVEMENTS_ORDER.Add(ACH35);
		ACHIEVEMENTS_ORDER.Add(ACH102);
		
		// Passes the current NEXT_ID to GameSave, and its result becomes the starting cursor.
		// After ResetNextID that input is 0.
		NEXT_ID = GameSave.GetNextAchievementId(NEXT_ID);
	}
	
	/// <summary>
	/// Cursor into ACHIEVEMENTS_ORDER for the next Create. It is shared by all callers, so each
	/// GUIAchievement that calls Create gets the position after the previous one.
	/// </summary>
	private static int NEXT_ID = 0;
	/// <summary>
	/// Positions below this value are created already completed.
	/// </summary>
	private static int COMPLETED_ACHIEVEMENTS = 0;
	
	/// <summary>
	/// True while NEXT_ID points inside ACHIEVEMENTS_ORDER. It does not build the list, so before
	/// the first Create the list is empty and this returns false.
	/// </summary>
	public static bool CanCreate()
	{
		return NEXT_ID < ACHIEVEMENTS_ORDER.Count;
	}
	
	/// <summary>
	/// Resets the cursor from GameSave, starting from 0. It neither rebuilds the order list nor
	/// clears ORDER_INITED.
	/// </summary>
	public static void InitNEXT_ID()
	{
		NEXT_ID = GameSave.GetNextAchievementId(0);
	}
	
	/// <summary>
	/// Returns the achievement at position NEXT_ID and advances NEXT_ID, or returns null when
	/// NEXT_ID is past the end of the list. Example: with NEXT_ID 1, position 1 holds ACH128, so an
	/// Achievement128 is built with m_id 1 and m_number 128, and NEXT_ID becomes
	/// GameSave.GetNextAchievementId(2).
	/// </summary>
	public static BaseAchievement Create(int initialId = -1)
	{
		// Must run first. Until the list is built it is empty, and every position would count as
		// past the end.
		InitOrder();

		int id = NEXT_ID;
		int order = NEXT_ID;

		// Null tells the GUI nothing is left, and the GUI hides its panel. NEXT_ID is not advanced
		// in this case.
		if (order >= ACHIEVEMENTS_ORDER.Count)
		{
			return null;
		}
		id = ACHIEVEMENTS_ORDER[order];
		
		BaseAchievement newAchievement = CreateByNumber(id, order);
		newAchievement.m_number = id;
		
		// Marks an earlier position done without running its progress logic.
		if (order < COMPLETED_ACHIEVEMENTS)
			newAchievement.ForceComplete();
		
		// GameSave receives NEXT_ID + 1, and its result becomes the new cursor.
		NEXT_ID = GameSave.GetNextAchievementId(NEXT_ID + 1);
		return newAchievement;
	}

	/// <summary>
	/// Maps an achievement number to its subclass, applies that number's reward, fills m_id, name
	/// and description, and then calls Init. The order argument only becomes m_id; it has no effect
	/// on which class is built.
	/// </summary>
	public static BaseAchievement CreateByNumber(int number, int order)
	{
		// Every case below replaces this object, including default, so a plain BaseAchievement is
		// never returned.
		BaseAchievement newAchievement = new BaseAchievement();
		switch (number)
		{
		case ACH1:
		{
			newAchievement = new Achievement1();
		} break;
		case ACH2:
		{
			newAchievement = new Achievement2(); 
		} break;
		case ACH3:
		{
			// Crystal cases like this one replace the default 170 coins with 1 crystal. The GUI
			// then shows the reward with the euro sign in cyan and pays it through IncEuros.
			newAchievement = new Achievement3(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH4:
		{
			newAchievement = new Achievement4(); 
		} break;
		case ACH5:
		{
			newAchievement = new Achievement5(); 
		} break;
		case ACH6:
		{
			newAchievement = new Achievement6(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH7:
		{
			newAchievement = new Achievement7(); 
		} break;
		case ACH8:
		{
			newAchievement = new Achievement8(); 
		} break;
		case ACH9:
		{
			newAchievement = new Achievement9(); 
		} break;
		case ACH10:
		{
			newAchievement = new Achievement10(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH11:
		{
			newAchievement = new Achievement11(); 
		} break;
		case ACH12:
		{
			newAchievement = new Achievement12(); 
		} break;
		case ACH13:
		{
			newAchievement = new Achievement13(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH14:
		{
			newAchievement = new Achievement14(); 
		} break;
		case ACH15:
		{
			newAchievement = new Achievement15(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH16:
		{
			newAchievement = new Achievement16();
		} break;
		case ACH17:
		{
			newAchievement = new Achievement17();
		} break;
		case ACH18:
		{
			newAchievement = new Achievement18(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH19:
		{
			newAchievement = new Achievement19(); 
		} break;
		case ACH20:
		{
			newAchievement = new Achievement20(); 
		} break;
		case ACH21:
		{
			newAchievement = new Achievement21(); 
		} break;
		case ACH22:
		{
			newAchievement = new Achievement22(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH23:
		{
			newAchievement = new Achievement23(); 
		} break;
		case ACH24:
		{
			newAchievement = new Achievement24(); 
		} break;
		case ACH25:
		{
			newAchievement = new Achievement25(); 
		} break;
		case ACH26:
		{
			newAchievement = new Achievement26(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH27:
		{
			newAchievement = new Achievement27();
		} break;
		case ACH28:
		{
			newAchievement = new Achievement28();
		} break;
		case ACH29:
		{
			newAchievement = new Achievement29();
		} break;
		case ACH30:
		{
			newAchievement = new Achievement30();
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH31:
		{
			newAchievement = new Achievement31(); 
		} break;
		case ACH32:
		{
			newAchievement = new Achievement32(); 
		} break;
		case ACH33:
		{
			newAchievement = new Achievement33();
		} break;
		case ACH34:
		{
			newAchievement = new Achievement34(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH35:
		{
			newAchievement = new Achievement35(); 
		} break;
		case ACH36:
		{
			newAchievement = new Achievement36();
		} break;
		case ACH37:
		{
			newAchievement = new Achievement37();
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH38:
		{
			newAchievement = new Achievement38(); 
		} break;
		case ACH39:
		{
			newAchievement = new Achievement39();
		} break;
		case ACH40:
		{
			newAchievement = new Achievement40();
		} break;
		case ACH41:
		{
			newAchievement = new Achievement41();
		} break;
		case ACH42:
		{
			newAchievement = new Achievement42();
		} break;
		case ACH43:
		{
			newAchievement = new Achievement43();
		} break;
		case ACH44:
		{
			newAchievement = new Achievement44(); 
		} break;
		case ACH45:
		{
			newAchievement = new Achievement45();
		} break;
		case ACH46:
		{
			newAchievement = new Achievement46(); 
		} break;
		case ACH47:
		{
			newAchievement = new Achievement47(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH48:
		{
			newAchievement = new Achievement48(); 
		} break;
		case ACH49:
		{
			newAchievement = new Achievement49();
		} break;
		case ACH50:
		{
			newAchievement = new Achievement50();
		} break;
		case ACH51:
		{
			newAchievement = new Achievement51();
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH52:
		{
			newAchievement = new Achievement52(); 
		} break;
		case ACH53:
		{
			newAchievement = new Achievement53(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH54:
		{
			newAchievement = new Achievement54(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH55:
		{
			newAchievement = new Achievement55(); 
		} break;
		case ACH56:
		{
			newAchievement = new Achievement56(); 
		} break;
		case ACH57:
		{
			newAchievement = new Achievement57(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH58:
		{
			newAchievement = new Achievement58(); 
		} break;
		case ACH59:
		{
			newAchievement = new Achievement59(); 
		} break;
		case ACH60:
		{
			newAchievement = new Achievement60(); 
		} break;
		case ACH61:
		{
			newAchievement = new Achievement61();
		} break;
		case ACH62:
		{
			newAchievement = new Achievement62(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH63:
		{
			newAchievement = new Achievement63();
		} break;
		case ACH64:
		{
			newAchievement = new Achievement64();
		} break;
		case ACH65:
		{
			newAchievement = new Achievement65();
		} break;
		case ACH66:
		{
			newAchievement = new Achievement66();
		} break;
		case ACH67:
		{
			newAchievement = new Achievement67(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH68:
		{
			newAchievement = new Achievement68();
		} break;
		case ACH69:
		{
			newAchievement = new Achievement69(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH70:
		{
			newAchievement = new Achievement70(); 
		} break;
		case ACH71:
		{
			newAchievement = new Achievement71(); 
		} break;
		case ACH72:
		{
			newAchievement = new Achievement72();
		} break;
		case ACH73:
		{
			newAchievement = new Achievement73(); 
		} break;
		case ACH74:
		{
			newAchievement = new Achievement74(); 
		} break;
		case ACH75:
		{
			newAchievement = new Achievement75(); 
		} break;
		case ACH76:
		{
			newAchievement = new Achievement76(); 
		} break;
		case ACH77:
		{
			newAchievement = new Achievement77(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH78:
		{
			newAchievement = new Achievement78(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH79:
		{
			newAchievement = new Achievement79(); 
		} break;
		case ACH80:
		{
			newAchievement = new Achievement80(); 
		} break;
		case ACH81:
		{
			newAchievement = new Achievement81(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH82:
		{
			newAchievement = new Achievement82(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH83:
		{
			newAchievement = new Achievement83(); 
		} break;
		case ACH84:
		{
			newAchievement = new Achievement84(); 
		} break;
		case ACH85:
		{
			newAchievement = new Achievement85();
		} break;
		case ACH86:
		{
			newAchievement = new Achievement86(); 
		} break;
		case ACH87:
		{
			newAchievement = new Achievement87(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH88:
		{
			newAchievement = new Achievement88(); 
		} break;
		case ACH89:
		{
			newAchievement = new Achievement89(); 
		} break;
		case ACH90:
		{
			newAchievement = new Achievement90(); 
		} break;
		case ACH91:
		{
			newAchievement = new Achievement91(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH92:
		{
			newAchievement = new Achievement92(); 
		} break;
		case ACH93:
		{
			newAchievement = new Achievement93(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH94:
		{
			newAchievement = new Achievement94(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH95:
		{
			newAchievement = new Achievement95(); 
		} break;
		case ACH96:
		{
			newAchievement = new Achievement96(); 
		} break;
		case ACH97:
		{
			newAchievement = new Achievement97(); 
		} break;
		case ACH98:
		{
			newAchievement = new Achievement98(); 
		} break;
		case ACH99:
		{
			newAchievement = new Achievement99(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH100:
		{
			newAchievement = new Achievement100(); 
		} break;
		case ACH101:
		{
			newAchievement = new Achievement101(); 
		} break;
		case ACH102:
		{
			newAchievement = new Achievement102(); 
		} break;
		case ACH103:
		{
			newAchievement = new Achievement103(); 
		} break;
		case ACH104:
		{
			newAchievement = new Achievement104(); 
		} break;
		case ACH105:
		{
			newAchievement = new Achievement105(); 
		} break;
		case ACH106:
		{
			newAchievement = new Achievement106(); 
		} break;
		case ACH107:
		{
			newAchievement = new Achievement107(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH108:
		{
			newAchievement = new Achievement108(); 
		} break;
		case ACH109:
		{
			newAchievement = new Achievement109(); 
		} break;
		case ACH110:
		{
			newAchievement = new Achievement110(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH111:
		{
			newAchievement = new Achievement111(); 
		} break;
		case ACH112:
		{
			newAchievement = new Achievement112(); 
		} break;
		case ACH113:
		{
			newAchievement = new Achievement113(); 
		} break;
		case ACH114:
		{
			newAchievement = new Achievement114(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH115:
		{
			newAchievement = new Achievement115(); 
		} break;
		case ACH116:
		{
			newAchievement = new Achievement116(); 
		} break;
		case ACH117:
		{
			newAchievement = new Achievement117(); 
		} break;	
		case ACH118:
		{
			newAchievement = new Achievement118(); 
		} break;	
		case ACH119:
		{
			newAchievement = new Achievement119(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;	
		case ACH120:
		{
			newAchievement = new Achievement120(); 
		} break;	
		case ACH121:
		{
			newAchievement = new Achievement121(); 
		} break;	
		case ACH122:
		{
			newAchievement = new Achievement122(); 
		} break;
		case ACH123:
		{
			newAchievement = new Achievement123(); 
		} break;
		case ACH124:
		{
			newAchievement = new Achievement124(); 
		} break;
		case ACH125:
		{
			newAchievement = new Achievement125(); 
		} break;
		case ACH126:
		{
			newAchievement = new Achievement126(); 
			newAchievement.m_reward = 1;
			newAchievement.m_rewardType = CRYSTALS;
		} break;
		case ACH127:
		{
			newAchievement = new Achievement127(); 
		} break;
		case ACH128:
		{
			newAchievement = new Achievement128(); 
		} break;
		case ACH129:
		{
			newAchievement = new Achievement129(); 
		} break;
		case ACH130:
		{
			newAchievement = new Achievement130(); 
		} break;
		case ACH131:
		{
			newAchievement = new Achievement131(); 
		} break;
		// An unknown number falls back to Achievement2, but m_number and the localization keys
		// still use the unknown number.
		default:
		{
			newAchievement = new Achievement2(); 
		} break;
		}
		
		// Position in the order list; the GUI displays it as m_id + 1.
		newAchievement.m_id = order;
		// Example: number 128 reads "ach_128" and "ach_128_description" in the current language.
		// If the language changes later, GUIAchievement.UpdateText refreshes the text, not this
		// method.
		newAchievement.m_name = Localization.GetText("ach_" + number, Localization.currentLanguage);
		newAchievement.m_description = Localization.GetText("ach_" + number + "_description", Localization.currentLanguage);
		// Called last so that an override sees the reward, id and text already in place.
		newAchievement.Init();
		
		return newAchievement;
	}
	
	/// <summary>
	/// Returns m_curProgress / m_maxProgress clamped to 0..1, which the GUI uses as the x scale of
	/// the progress bar. Example: 3 of 4 gives 0.75, 6 of 4 gives 1.5 and is clamped to 1, and a
	/// negative numerator gives 0.
	/// </summary>
	public float GetGrogress()
	{
		float result = m_curProgress / m_maxProgress;
		if (result < 0)
			result = 0;
		if (result > 1)
			result = 1;
		
		return result;
	}
	
	/// <summary>
	/// Once this returns true, the GUI pays the reward and stops updating the achievement.
	/// </summary>
	public bool IsCompleted()
	{
		return m_completed;
	}
	
	/// <summary>
	/// Sets only the flag and leaves progress untouched, so GetGrogress can still report less than
	/// 1.
	/// </summary>
	public void ForceComplete()
	{
		m_completed = true;
	}
	
	/// <summary>
	/// Empty hook; GUIAchievement forwards weapon attacks to it with the same type code.
	/// </summary>
	public virtual void OnWeaponAttack(int type)
	{
		
	}
	
	/// <summary>
	/// Makes the next Create rebuild the order list and ask GameSave for a cursor starting from 0.
	/// Achievement objects that already exist are not affected.
	/// </summary>
	public static void ResetNextID()
	{
		ORDER_INITED = false;
		NEXT_ID = 0;
	}
}
