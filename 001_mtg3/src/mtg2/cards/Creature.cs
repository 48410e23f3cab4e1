/*
 * Builds creature cards: the shorter constructors chain to the six-argument one, which fills the
 * inherited Card fields, and Nick shows power/toughness.
 */
using System;

namespace mtg2.cards
{
	public class Creature:Card{
		
		public Creature():this("Creature",null,0,0){
			
			
		}
		public Creature(String name, ManaShard ccost,
		                int power, int toughness):this(name,ccost,power,toughness,false,false){
		}
		
		public Creature(String name, ManaShard ccost,
		                int power, int toughness, bool fly, bool wall){
			this.name = name;
			// A null cost stays null instead of calling copyMe.
			this.cost = ccost != null ? ccost.copyMe() : null;  //a degree below direct reference assignment
			this.Power = power;
			this.Toughness = toughness;
			this.isCreature = true;
			this.isFlyer = fly;
			this.isDefender = wall;
		}
		
		public override String Nick{
			get{
				// For example, power 2 and toughness 3 give "2/3".
				return Power + "/" + Toughness;
			}
		}
	}
}
