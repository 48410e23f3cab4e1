/*
 * Reads a text decklist into a Deck. fileScanner walks the file line by line and picks the
 * section, and parseLine turns each "count name" line into deep copies of the matching card in
 * CardConverterFile.ALLCARDS. Both methods share dpointer, so parseLine puts cards into the
 * section fileScanner last chose. DeckPointer is an enumeration written as a class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using mtg2.decks;

namespace mtg2.decks
{
	public class DeckReaderFile
	{
		/// <summary>
		/// The section persists across lines. Once a blank or SB: line moves it to a sideboard
		/// value, every later line in that file also goes to the sideboard.
		/// </summary>
		private  DeckPointer dpointer = DeckPointer.MAINDECK;
		private string prefix = "";
		public DeckReaderFile()
		{
		}
		
		/// <summary>
		/// Reads deck paths from args[1] and args[2], or fixed paths when they are absent. Any
		/// args[0] must parse as an int, or Int32.Parse throws before any file is read.
		/// </summary>
		public static void Main(string[] args)
		{
			Console.WriteLine("Your user directory is " + Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
			DateTimeHelperClass.CurrentUnixTimeMillis();
			
			DeckReaderFile dr = new DeckReaderFile();
			
			if(args.Length >= 1){
				   int ii = Int32.Parse(args[0]);
			}
			
			if(args.Length >= 2){
				dr.fileScanner(args[1]);
			}else{ 
				dr.fileScanner("/Users/Owner/Documents/magic/decks/SEALED-SHADOWSINNISTRAD-Sample2.txt");
			}
			
			DateTimeHelperClass.CurrentUnixTimeMillis();
			
			if(args.Length >= 3){
				dr.fileScanner(args[2]);
			}else{
				dr.fileScanner("/Users/Owner/Documents/magic/decks/SEALED-SHADOWSINNISTRAD-Sample2.txt");
			}
			Game4Shard game = new Game4Shard(false);
			
			game.p1 = new Player();
			game.p2 = new Player();
			
			
			
		}
		
		/// <summary>
		/// Returns the filled Deck, or null when the file is not found. Other I/O exceptions reach
		/// the caller after finally closes the reader.
		/// </summary>
		public virtual Deck fileScanner(string filename){
			long start = DateTimeHelperClass.CurrentUnixTimeMillis();
			// Reset on every call, because the pointer would otherwise carry over the sideboard
			// state from the previous file.
			dpointer = DeckPointer.MAINDECK;//start with mainDeck as pointer
			StreamReader fileRead = null;
			
			Deck deck = new Deck();
			deck.type = Deck.DeckType.DECKLIST;
			try{
				fileRead = new StreamReader(filename);
				string line;
				int lineCount=0;
				while((line = fileRead.ReadLine()) != null){
					lineCount++;
					// Stops after 30000 lines and keeps what was parsed up to that point.
					if(lineCount > 30000){
						break;//quit runaway lines
					}
					
					
					//REPLACE ALL TAB CHARACTERS WITH SPACES
					line = Regex.Replace(line, "\t"," ");
					
					// A whitespace-only line switches to SIDEBOARD, and nothing switches back to
					// MAINDECK within the same file.
					if(line.Trim().Length == 0){
						//SB: DELIMITER
						dpointer = DeckPointer.SIDEBOARD;
						
					}else if(line.Trim().ToUpper().StartsWith("SB:")){
						dpointer = DeckPointer.DEC_TYPE_SIDEBOARD;
						// The prefix is removed in any case, as the check above matches it.
						string cleanLine = Regex.Replace(line, "SB:", "", RegexOptions.IgnoreCase);
						int cardCount = parseLine(cleanLine, deck);
						if(cardCount == 0){
							Console.Write("CARD NOT FOUND: ");
						}
						
					}else{
						//DEFAULT: MAIN DECK
						parseLine(line, deck);
						
					}
				}
				
				
				// Converts milliseconds to seconds, so 250 ms prints 0.25.
				double time = (DateTimeHelperClass.CurrentUnixTimeMillis() - start) / 1000.0;
				Console.WriteLine("          ++++++++                ");
				Console.WriteLine("==================================");
				Console.WriteLine(" TIME Deck " + time);
				Console.WriteLine("==================================");
				return deck;
				
			}catch(System.IO.FileNotFoundException e ){
				Console.WriteLine("FILE NOT FOUND.  Your user directory is " + Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
				Console.WriteLine(e.ToString());
				Console.Write(e.StackTrace);
			}finally{
				if(fileRead != null){
					fileRead.Close();
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// return the number of cards in the line that was found (i.e. 4 Forest -> 4) 
		/// ... return 0 if no cards found 
		/// </summary>
		
		public virtual int parseLine(string line, Deck d){
			if(line == null || line.Length == 0){
				//this is a blank, could be sideboard signal
				return 0;
			}
			
			// Example: "4  Llanowar Elves" splits into [4, Llanowar, Elves], which gives a count
			// of 4 and the name "Llanowar Elves".
			string[] lineSplit = Regex.Split(line.Trim(), "\\s+");
			if(lineSplit[0] == null||lineSplit[0].Equals("")){
				//first char was a space
				return 0;
			}
			
			//DETERMINE THE NUMBER OF CARDS
			int numberOfCards=0;
			bool found = false;
			Card foundCard=null;

			try{
				// A first token that is not an int, or that overflows Int32, counts as no cards.
				numberOfCards = Int32.Parse(lineSplit[0]);
			}catch(Exception e){
				return 0;
				
			}
			
			//DETERMINE THE CARD LETTERS STRUCTURE AND NUMBERS
			try{
				// The whole name after the count is matched, ignoring case.
				String cardName = String.Join(" ", lineSplit, 1, lineSplit.Length - 1);
				// The first case-insensitive name match wins. A count of 0 or below adds nothing
				// and is returned as parsed.
				foreach(Card cc in CardConverterFile.ALLCARDS){
					if(cc.name.ToLower().Equals(cardName.ToLower())){
						found = true;
						foundCard = cc;
						break;
					}
				}
				if(!found){
					Console.WriteLine("NOT FOUND: " + cardName);
					return 0;
				}	
				
				// SIDEBOARD and DEC_TYPE_SIDEBOARD both fill d.sideboard.
				switch(dpointer.innerEnumValue){

				case DeckPointer.InnerEnum.MAINDECK:
					for(int j = 0; j < numberOfCards; j++){
						d.cards.Add(foundCard.deepCopy());
						Console.WriteLine("DECK Add Main: " + foundCard.name);
					}
					break;
				
				case DeckPointer.InnerEnum.SIDEBOARD:
				    //fall through
				case DeckPointer.InnerEnum.DEC_TYPE_SIDEBOARD:
				    for(int j = 0; j < numberOfCards; j++){
						d.sideboard.Add(foundCard.deepCopy());
						Console.WriteLine("DECK Add SB: " + foundCard.name);
				    }
				    break;
					
				default:
					break;
					
				}
				
				
			}catch (Exception e){
				// The error is printed and the parsed count is still returned, so the caller
				// cannot tell this case from success.
				Console.WriteLine("LINE ERROR: " + e.ToString());
			}
			
			return numberOfCards;
		}
		
		/// <summary>
		/// Each instance carries a name for ToString and valueOf, an ordinal in declaration order,
		/// a separate internal value of 1 to 3, and innerEnumValue for switch statements.
		/// </summary>
		public sealed class DeckPointer
		{
			public static readonly DeckPointer MAINDECK = new DeckPointer("MAINDECK", InnerEnum.MAINDECK,  1 );
			public static readonly DeckPointer SIDEBOARD = new DeckPointer("SIDEBOARD", InnerEnum.SIDEBOARD, 2 );
			public static readonly DeckPointer DEC_TYPE_SIDEBOARD = new DeckPointer("DEC_TYPE_SIDEBOARD", InnerEnum.DEC_TYPE_SIDEBOARD, 3 );
			
			private static readonly IList<DeckPointer> valueList = new  List<DeckPointer>();
			
			/// <summary>
			/// Runs after all static field initializers, so the three instances and valueList
			/// already exist.
			/// </summary>
			static DeckPointer()
			{
				valueList.Add(MAINDECK);
				valueList.Add(SIDEBOARD);
				valueList.Add(DEC_TYPE_SIDEBOARD);
			}
			
			public enum InnerEnum
			{
				MAINDECK,
				SIDEBOARD,
				DEC_TYPE_SIDEBOARD
			}
			
			public readonly InnerEnum innerEnumValue;
			private readonly string nameValue;
			private readonly int ordinalValue;
			/// <summary>
			/// Static initializers run in textual order, so the three instances take ordinals 0 to
			/// 2 before this initializer sets the counter back to 0.
			/// </summary>
			private static int nextOrdinal = 0;
			
			internal readonly int value;
			
			internal DeckPointer(string name, InnerEnum innerEnum, int value){
				this.value = value;
				
				nameValue = name;
				ordinalValue = nextOrdinal++;
				innerEnumValue = innerEnum;
			}
			
			
			public static IList<DeckPointer> values(){
				return valueList;
			}
			
			public int ordinal(){
				return ordinalValue;
			}
			
			public override string ToString(){
				return nameValue;
			}
			
			/// <summary>
			/// Matches the name exactly and case-sensitively. An unknown name throws
			/// ArgumentException.
			/// </summary>
			public static DeckPointer valueOf(string name){
				foreach(DeckPointer enumInstance in DeckPointer.valueList){
					if(enumInstance.nameValue == name){
						return enumInstance;
					}
				}
				throw new System.ArgumentException(name);
			}
		}

	}
}
