	public class EnumLibrary{

    /// <summary>
    /// Base properties listed in fixed order.
    /// </summary>
    public static UnitPropType[] BasePropList = new UnitPropType[] {
      UnitPropType.ATK_PHY,
			UnitPropType.HP_MAX,
      UnitPropType.MAX_LEVEL,			
			UnitPropType.MOV_SPEED,
			UnitPropType.ATK_INTERVAL,
			UnitPropType.BLOCK_RATE,
			UnitPropType.CRI_RATE_PHY,
			UnitPropType.CRI_FACTOR_PHY,
			UnitPropType.BLOCK_MAX_DAMAGE,
			UnitPropType.ATK_DISTANCE,
			UnitPropType.COUNTER_ATT,
			UnitPropType.DECREASE_HURT_PERCENT,
			UnitPropType.BLOCK_HURT_PERCENT
		};

		/// <summary>
		/// The numeric values are passed to AiComp.ChangeActionModel; commands select models such
		/// as the line spin, whirl, rush and taunt.
		/// </summary>
		public enum ActionModel {
			PATHING_MODEL = 0,
			MOVE_FORWARD_MODEL = 1,
			ATTACK_NEAREST_MODEL = 2,
			LOCK_ATTACK_MODEL = 3,
			DASH_MODEL = 4,
			LINE_PEG_TOP_MODEL = 5,
			WHIRL_PEG_TOP_MODEL = 6,
			RUSH_MODEL = 7,
			FEAR_MODEL = 8,
			BE_SNEER_MODEL = 9,
		};

		/// <summary>
		/// 绑定buff type buff属性增幅型buff带有以下类型
		/// </summary>
		public enum BuffPropertyType {
			PROPERTY_HP = 1, 			// 最大生命
			PROPERTY_DEFENCE = 2, 	// 防御
			PROPERTY_ATTACK = 3, 	// 攻击
			PROPERTY_CRIT = 4,			// 暴击
			PROPERTY_DODGE = 5,		// 闪避
			PROPERTY_MOVE_SPEED = 6,	// 移动速度
			PROPERTY_ATTACK_SPEED = 7,	// 攻击速度
      		PROPERTY_CRIT_FACTOR = 8,	// 暴击系数
			PROPERTY_ACTOR_STATE = 9,		// 玩家状态
		};

		/// <summary>
    	/// buff的类型 当前buff是增益buff还是持续性的伤害buff
    	/// </summary>
    	public enum BuffType { 
			BUFF_TYPE_GAIN = 1,		//增益buff
			BUFF_TYPE_INJURE = 2		//持续性伤害buff
		};

		/// <summary>
		/// 绑定buff type 玩家状态buff带有以下类型
		/// </summary>
		public enum BuffStateType {
			STATE_BATI = 1,	//霸体
			STATE_CANNOT_MOVE = 2,	//禁止移动
			STATE_CANNOT_ALL_ATTACK = 3,	//禁止攻击
			STATE_CANNOT_PHY_ATTACK = 4,	//禁止物理攻击
			STATE_CNANOT_MAGIC_ATTACK = 5,	//禁止技能攻击
			STATE_ATTACK_FRIEND = 6,	//攻击友方单位
			STATE_UNDISPLAY = 7,	//隐身
			STATE_IMMUNITY_PHY_HURT = 8,	//免疫攻击伤害
			STATE_IMMUNITY_MAGIC_HURT = 9,	//免疫技能伤害
			STATE_WUDI = 10,	//无敌
			STATE_HURT_REBOUND = 11,//受击回弹
			STATE_HURT_AVRAGE = 12,	//受击分摊
			STATE_DIZZINESS = 13,	//眩晕
			STATE_NO_BLOCK = 14,	//免疫格挡
			STATE_FALL = 15,	//倒地
			STATE_FUKONG = 16,	//浮空
			STATE_YINGZHI = 17,	//硬直
			STATE_IMMUNITY_RESTRICTIVE_BEHAVIOR = 18,	//免疫不可控的状态
			STATE_IMMUNITY_DEAD = 19,	//免疫死亡
			STATE_HEX = 20,	//变身
			STATE_FEAR = 21,	//恐惧
			STATE_BLOCK = 22,	//格挡
		};

		public enum BulletEnum {
			SimpleFollowBullet = 2,
			ParabolaBullet = 3,
			BounceBullet = 4,
			RunThroughBullet = 5,
		};

		/// <summary>
		/// 指令执行方式 是马上执行  还是通过Buff来控制 buff会根据CMD的CinfigId来控制修改逻辑
		/// </summary>
		public enum CMDRunType {
			CMD_IMEDIA = 1,
			CMD_BUFF = 2, 
		};
		/// <summary>
		/// 指令的触发类型 1技能触发2buff触发3装备触发
		/// </summary>
		public enum CMDTriggerType {
			TRIGGER_SKILL = 1,
			TRIGGER_BUFF = 2,
			TRIGGER_EQUIP = 3,
		};

		/// <summary>
		/// 指令的执行时机
		/// </summary>
	    public enum CommandExcuteTime
	    {
	        EXCUTE_START_BEFORE  = 1,                //战斗开始前立马执行
	        EXCUTE_FIGHT_START = 2,                    //按波数等级
	        EXCUTE_SKILL_BEFORE = 3,            
	        EXCUTE_SKILL_AFTER = 4,
	        EXCUTE_HIT = 5,                        //命中
	        EXCUTE_TIME_GAP = 6,
	        EXCUTE_ATTACH_BODY = 7,                //附身时
	        EXCUTE_CONDITION_TRIGGER_CHECK = 8,                //自定义条件触发会调用这里
	        EXCUTE_CONDITION_REAL_TRIGGER = 9,                    //自定义条件触发这里    

			EXCUTE_HURT = 10,                      //策划要求 流血技能 比如触发之后 立马加一个流血buff 流血buf 会执行这个 
      		BUFF_END = 11,                        //buff end
	    };

		public enum CardProfession{
			CAREER_FIGHTER = 1,
			CAREER_ASSASSIN = 2,
			CAREER_SUPPORTER = 3,
		}

		/// <summary>
    	/// 魔晶类型
    	/// </summary>
    	public enum CreamType {
			CREAM_RED = 1,
      		CREAM_BLUE = 2,
      		CREAM_YELLOW = 3,
		}

		public enum EffectShowAreaType {
			POSITION_SELF = 0,
			POSITION_ENEMY = 1,
			POSITION_SCENE = 2,
		}

		public enum GuideStepHandle {
			NOTHING = 0,
			CLOSE_VIEW = 1,
			NEXT_STEP = 2,
			BACK_MAIN_MENU = 3,
			CLOSE_AND_BACK_MAIN = 4,
			OPEN_MODEL = 5,
			CLOSE_TIP = 6,
		}

		public enum IgnoreHurtType {
			HURT_TYPE_ALL = 0,
			HURT_TYPE_SHORT = 1,
			HURT_TYPE_LONG = 2,
		}

		public enum ItemQuality {
			LEVEL_WHITE = 1,
			LEVEL_GREEN = 2,
			LEVEL_BLUE = 3,
			LEVEL_PURPLE = 4,
			LEVEL_ORANGE = 5,
		}

		/// <summary>
    	/// 技能类型
    	/// </summary>
    	public enum SkillType {
			SKILL_NORMAL_ATTACK = 1,        //普通攻击
			SKILL_ACTIVE = 2,        //主动技能
			SKILL_NORMAL = 3,        //普通技能
			STATE_FALLATTACK = 4,     //coupattack
			SKILL_ADDITIONAL = 5 ,       //追加技能
			SKILL_GENIUS = 6,		//天赋技能
		};

		/// <summary>
		/// 技能检查时机
		/// </summary>
		public enum SkillCheckTimingType
    	{
      		PassiveTrigger = 0,
      		BeforeNormalAttack = 1,
      		ReplaceNormalAttack = 2,  //这个就是没有回调
			AfterNormalAttack = 3,
			/// <summary>
			/// Gets the value 4, following AfterNormalAttack.
			/// </summary>
			Normal,
    	}

		/// <summary>
    	/// 技能触发模式
    	/// </summary>
		public enum SkillTriggerType{
			WhenClick = 1,				//主动技能 点击
			WhenAfterHurt = 2,			//受击后
			WhenBorn = 3, 				//出生时
			WhenEdgeDead = 4,			//边缘死亡时
			WhenSomeOneInRange = 5,		//范围内有目标时
			WhenSkillActived = 6,		//技能激活时
			WhenHpDown = 7,				//生命变化时
			WhenNormalAttack = 8, 		//普通攻击时
			WhenBeConvergingAttack = 9,  //被允许攻击时
			WhenFriendSideHaveDebuff = 10,   //友方有debuff时  触发  每秒触发
			WhenBeforeHurt = 11,			//这里有个开关用以判断是否取消攻击 技能id中用扩展配置的方式配置
			WhenRestrictiveBehaviorByBuff=12,//受到不可控buff时
			WhenKillSomeOne = 13,		//击杀了目标
			WhenEnterSomeState = 14,	//进入了一定的状态
			WhenHpToZero = 15,			//受到伤害时 生命值降到0
			WhenEnemyCountMoreThanSomeValue = 16,	//范围内敌人超过一定数量触发
			WhenExitSomeState = 17,		//退出OP中存储的状态的时候
			WhenSkillHurt = 18,			//技能释放造成伤害之前触发
			WhenTeammateDead = 19,		//队友死亡
		};
	}
