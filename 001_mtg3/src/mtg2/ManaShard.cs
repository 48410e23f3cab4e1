/*
 * Models an amount of mana as per-color counts plus hybrid symbols, and pays one such amount, the
 * cost, out of another, the pool. Pools and costs share this type: single counts r, g, w, u, b and
 * c, a generic count, one main hybrid slot and four extra hybrid slots, whose symbols are bit sets
 * from the MANA enum. calcManaMath does the payment greedily and subtracts from both objects as it
 * goes. payFromPool, canWePayThisCost and the two whatMissing methods wrap it in backup and
 * restore, which decides which of those changes survive. The remaining methods add mana or report
 * colors and totals, and Main runs a small demo and a timing comparison.
 */
using System;
using System.Linq;

namespace mtg2
{
    public class ManaShard
    {
        /// <summary>
        /// Each single color is one bit, so a hybrid symbol is the OR of its colors. The pair names
        /// are just those sums, and any other OR is also stored as a hybrid. ANY sets the five
        /// color bits but not C. GENERIC is 0, so a test such as (pie &amp; GENERIC) &gt; 0 is
        /// never true.
        /// </summary>
        [Flags]
        public enum MANA
        {
            R = 1,
            G = 2,
            W = 4,
            U = 8,
            B = 16,
            C = 32,
            GR = 2 + 1,
            GW = 2 + 4,
            GU = 2 + 8,
            BG = 16 + 2,
            UW = 8 + 4,
            BW = 16 + 4,
            RW = 1 + 4,
            BU = 16 + 8,
            RU = 1 + 8,
            BR = 16 + 1,
            ANY = 1 + 2 + 4 + 8 + 16,
            GENERIC = 0
        }

        /// <summary>
        /// Counts of single-colored and colorless symbols and of generic mana. Each is a short, so
        /// totals built from them are cast back to short.
        /// </summary>
        public short r = 0, g = 0, w = 0, u = 0, b = 0, c = 0, x = 0, generic = 0;
        /// <summary>
        /// The main hybrid slot: multiSymbol holds MANA bits as a short and multiAmount says how
        /// many symbols of it there are. calcManaMath reads multiSymbol but never assigns it, which
        /// is why backup and restore leave it out.
        /// </summary>
        public short multiSymbol = 0,
            multiAmount = 0;

        /// <summary>
        /// A value of -1 marks an extra hybrid slot as unused. addMultiSymbol, backup, restore and
        /// the payment steps for the extra slots all test for this value.
        /// </summary>
        public short mSym0 = -1, mSym1 = -1, mSym2 = -1, mSym3 = -1;
        /// <summary>
        /// Amounts for the extra hybrid slots. Each is added to and paid from together with the
        /// symbol of the same index.
        /// </summary>
        public short mAmt0 = 0, mAmt1 = 0, mAmt2 = 0, mAmt3 = 0;

        /// <summary>
        /// Saved values written by backup and read by restore. There is only one saved state, so
        /// each backup must be followed by its restore before the next backup on the same object.
        /// </summary>
        private short r_backup = 0, g_backup = 0, w_backup = 0, u_backup = 0, b_backup = 0, c_backup = 0, generic_backup = 0, 
            multiAmount_backup = 0;

        private short mSym0_backup = 0, mSym1_backup = 0, mSym2_backup = 0, mSym3_backup = 0;
        private short mAmt0_backup = 0, mAmt1_backup = 0, mAmt2_backup = 0, mAmt3_backup = 0;

        /// <summary>
        /// Empty shard: all counts 0, main hybrid symbol 0 and every extra slot unused.
        /// </summary>
        public ManaShard()
            : this(0, 0, 0, 0, 0, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Sets the single counts and the main hybrid. The extra amounts keep their 0 initializers
        /// and the extra symbols are marked unused.
        /// </summary>
        public ManaShard(short r_mana, short g_mana, short w_mana, short u_mana, short b_mana, short c_mana,
            short generic_mana, short multiSym, short multiAmt)
        {
            this.r = r_mana;
            this.g = g_mana;
            this.w = w_mana;
            this.u = u_mana;
            this.b = b_mana;
            this.c = c_mana;
            this.generic = generic_mana;

            this.multiSymbol = multiSym;
            this.multiAmount = multiAmt;
            this.mSym0 = this.mSym1 = this.mSym2 = this.mSym3 = -1;
        }

        /// <summary>
        /// Passes the counts and main hybrid to the constructor, then uses an object initializer
        /// for the extra slots and for the saved color and slot backups, which the constructor does
        /// not take.
        /// </summary>
        public ManaShard copyMe()
        {
            return new ManaShard(this.r, this.g, this.w, this.u, this.b, this.c, this.generic, this.multiSymbol, this.multiAmount)
            {
                mSym0 = this.mSym0, mSym1 = this.mSym1, mSym2 = this.mSym2, mSym3 = this.mSym3,
                mAmt0 = this.mAmt0, mAmt1 = this.mAmt1, mAmt2 = this.mAmt2, mAmt3 = this.mAmt3,

                r_backup = this.r_backup, g_backup = this.g_backup, w_backup = this.w_backup,
                u_backup = this.u_backup, b_backup = this.b_backup, c_backup = this.c_backup,

                mSym0_backup = this.mSym0_backup, mSym1_backup = this.mSym1_backup,
                mSym2_backup = this.mSym2_backup, mSym3_backup = this.mSym3_backup,
                mAmt0_backup = this.mAmt0_backup, mAmt1_backup = this.mAmt1_backup,
                mAmt2_backup = this.mAmt2_backup, mAmt3_backup = this.mAmt3_backup
            };
        }

        /// <summary>
        /// Counts distinct colors, hybrid colors included, as the length of the
        /// one-letter-per-color string. Example: r=2 plus a G/U hybrid of amount 1 gives "RGU", so
        /// 3.
        /// </summary>
        public int numberOfColors()
        {
            return colorPieToString().Length;
        }

        public string colorPieToString()
        {
            // One letter per color present, in R G W U B C order, whatever the counts are.
            MANA pie = this.pieColors();
            string s = "";
            if ((pie & MANA.R) > 0)
            {
                s += "R";
            }
            if ((pie & MANA.G) > 0)
            {
                s += "G";
            }
            if ((pie & MANA.W) > 0)
            {
                s += "W";
            }
            if ((pie & MANA.U) > 0)
            {
                s += "U";
            }
            if ((pie & MANA.B) > 0)
            {
                s += "B";
            }
            if ((pie & MANA.C) > 0)
            {
                s += "C";
            }
            return s;
        }

        /// <summary>
        /// Puts the generic count first, and only when it is positive, then the colored letters.
        /// For generic=2, r=1, u=2 this gives "2RUU". Hybrid slots are not printed.
        /// </summary>
        public override string ToString()
        {
            string s = "";
            if (this.generic > 0)
            {
                s += this.generic.ToString();
            }
            s += this.ColoredManaToString();
            return s;
        }

        public string ColoredManaToString()
        {
            // One letter per symbol, in R G U B W C order, which differs from the order in
            // colorPieToString.
            string s = "";
            int i;
            for (i = 0; i < this.r; i++)
            {
                s += "R";
            }
            for (i = 0; i < this.g; i++)
            {
                s += "G";
            }
            for (i = 0; i < this.u; i++)
            {
                s += "U";
            }
            for (i = 0; i < this.b; i++)
            {
                s += "B";
            }
            for (i = 0; i < this.w; i++)
            {
                s += "W";
            }
            for (i = 0; i < this.c; i++)
            {
                s += "C";
            }
            return s;
        }

        /// <summary>
        /// Pays cost out of this pool. Both are backed up, then calcManaMath takes from both. On
        /// success the pool keeps its reduced counts, and on failure it is put back. The cost is
        /// restored either way, so the caller can reuse it.
        /// </summary>
        public bool payFromPool(ManaShard cost)
        {
            this.backup();
            cost.backup();
            bool ret = this.calcManaMath(cost);
            if (ret == false)
            {
                this.restore();
            }
            cost.restore();
            return ret;
        }

        /// <summary>
        /// Same as payFromPool, but both sides are restored, so it only answers whether the pool
        /// covers the cost.
        /// </summary>
        public bool canWePayThisCost(ManaShard cost)
        {
            this.backup();
            cost.backup();
            bool ret = this.calcManaMath(cost);
            this.restore();
            cost.restore();
            return ret;
        }

        /// <summary>
        /// Runs the payment and restores only the pool. The cost argument itself is changed and
        /// returned, holding what the pool could not pay. Example: pool r=1 against cost r=2, g=1
        /// leaves the cost at r=1, g=1.
        /// </summary>
        public ManaShard whatManaAreWeMissingToPay(ManaShard cost)
        {
            this.backup();
            cost.backup();
            this.calcManaMath(cost);
            this.restore();
            return cost;
        }

        /// <summary>
        /// Like whatManaAreWeMissingToPay, then zeroes the remaining generic, so the returned cost
        /// object holds only colored and hybrid shortfalls.
        /// </summary>
        public ManaShard whatColorsAreWeMissingToPay(ManaShard cost)
        {
            this.backup();
            cost.backup();
            this.calcManaMath(cost);
            cost.generic = 0;
            this.restore();
            return cost;
        }

        /// <summary>
        /// Greedy payment in a fixed order. Exact colors go first, then the pool's hybrids toward
        /// single colors, then the cost's hybrids, and generic last, so colored mana is not spent
        /// on generic while a color still needs it. Every step subtracts from this pool and from
        /// cost at once. Returns true only when every symbol of the cost has been paid.
        /// </summary>
        public bool calcManaMath(ManaShard cost)
        {
            bool ret = false;
            short maxShard = 0;
            // Each color pays its own color, as far as both sides allow. Example: pool r=1, g=1
            // against cost r=1, g=2 leaves the cost at g=1 and the pool at r=0, g=0.
            if (cost.r > 0 && this.r > 0)
            {
                maxShard = Math.Min(cost.r, this.r);
                this.r -= maxShard;
                cost.r -= maxShard;
            }
            if (cost.g > 0 && this.g > 0)
            {
                maxShard = Math.Min(cost.g, this.g);
                this.g -= maxShard;
                cost.g -= maxShard;
            }
            if (cost.w > 0 && this.w > 0)
            {
                maxShard = Math.Min(cost.w, this.w);
                this.w -= maxShard;
                cost.w -= maxShard;
            }
            if (cost.u > 0 && this.u > 0)
            {
                maxShard = Math.Min(cost.u, this.u);
                this.u -= maxShard;
                cost.u -= maxShard;
            }
            if (cost.b > 0 && this.b > 0)
            {
                maxShard = Math.Min(cost.b, this.b);
                this.b -= maxShard;
                cost.b -= maxShard;
            }
            if (cost.c > 0 && this.c > 0)
            {
                maxShard = Math.Min(cost.c, this.c);
                this.c -= maxShard;
                cost.c -= maxShard;
            }

            // The pool's main hybrid pays the cost's remaining single colors that are among its
            // bits, in R, G, W, U, B, C order, with its amount shared across them. maxNonGeneric
            // also counts the cost's hybrids, so this block can be entered with no single color
            // left, and then each branch does nothing.
            if ((this.multiAmount > 0) && (cost.maxNonGeneric() > 0))
            {
                // Example: a pool G/U hybrid (10) of amount 2 against remaining cost g=1, u=3 pays
                // the g first, then one u, leaving cost u=2 and the hybrid at 0.
                if ((cost.r > 0 && ((MANA.R & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.r, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.r -= maxShard;
                }
                if ((cost.g > 0 && ((MANA.G & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.g, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.g -= maxShard;
                }
                if ((cost.w > 0 && ((MANA.W & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.w, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.w -= maxShard;
                }
                if ((cost.u > 0 && ((MANA.U & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.u, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.u -= maxShard;
                }
                if ((cost.b > 0 && ((MANA.B & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.b, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.b -= maxShard;
                }
                if ((cost.c > 0 && ((MANA.C & (MANA)this.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.c, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.c -= maxShard;
                }
            }
            // The pool's extra hybrid slots then pay the single colors still unpaid, in the same
            // way. As in the generic step, an unused slot 0 means all four are empty.
            if (this.mSym0 != -1 && cost.maxNonGeneric() > 0)
            {
                // Each call lowers the cost's colors in place and returns what is left of that
                // slot's amount.
                this.mAmt0 = cost.payColorsFromHybrid(this.mSym0, this.mAmt0);
                this.mAmt1 = cost.payColorsFromHybrid(this.mSym1, this.mAmt1);
                this.mAmt2 = cost.payColorsFromHybrid(this.mSym2, this.mAmt2);
                this.mAmt3 = cost.payColorsFromHybrid(this.mSym3, this.mAmt3);
            }

            // The cost's main hybrid is paid first from the pool's main hybrid when the two
            // symbols share any color. It then draws on the pool's R, G, W, U and B counts that
            // are in the cost symbol, and then on the pool's extra slots. Example: pool r=2
            // against a cost R/G hybrid of amount 1 pays it from r, leaving r=1.
            if (cost.multiAmount > 0)
            {
                if ((cost.multiAmount > 0 && ((this.multiSymbol & cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.multiAmount);
                    this.multiAmount -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA.R & (MANA)cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.r);
                    this.r -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA.G & (MANA)cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.g);
                    this.g -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA.W & (MANA)cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.w);
                    this.w -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA.U & (MANA)cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.u);
                    this.u -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA.B & (MANA)cost.multiSymbol) > 0)))
                {
                    maxShard = Math.Min(cost.multiAmount, this.b);
                    this.b -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                // An unused slot holds -1, which as MANA has every bit set and so passes this
                // test. A slot left unused by the constructor or reset has amount 0, though, so
                // nothing is taken.
                if ((cost.multiAmount > 0 && ((MANA)this.mSym0 & (MANA)cost.multiSymbol) > 0))
                {
                    maxShard = Math.Min(cost.multiAmount, this.mAmt0);
                    this.mAmt0 -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA)this.mSym1 & (MANA)cost.multiSymbol) > 0))
                {
                    maxShard = Math.Min(cost.multiAmount, this.mAmt1);
                    this.mAmt1 -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA)this.mSym2 & (MANA)cost.multiSymbol) > 0))
                {
                    maxShard = Math.Min(cost.multiAmount, this.mAmt2);
                    this.mAmt2 -= maxShard;
                    cost.multiAmount -= maxShard;
                }
                if ((cost.multiAmount > 0 && ((MANA)this.mSym3 & (MANA)cost.multiSymbol) > 0))
                {
                    maxShard = Math.Min(cost.multiAmount, this.mAmt3);
                    this.mAmt3 -= maxShard;
                    cost.multiAmount -= maxShard;
                }
            }
            // The cost's extra hybrid slots are paid like its main one, each as a cost of its own.
            if (cost.mSym0 != -1)
            {
                // Each call returns the slot's unpaid amount, which is stored back into the cost.
                cost.mAmt0 = this.payHybrid(cost.mSym0, cost.mAmt0);
                cost.mAmt1 = this.payHybrid(cost.mSym1, cost.mAmt1);
                cost.mAmt2 = this.payHybrid(cost.mSym2, cost.mAmt2);
                cost.mAmt3 = this.payHybrid(cost.mSym3, cost.mAmt3);
            }
            // Generic is paid from the pool's generic, then r, g, w, u, b, c, the main hybrid and
            // extra slots 0 to 3. Each level is entered only while some generic is still owed. By
            // this point the earlier steps have already taken the colors they needed.
            if (cost.generic > 0)
            {
                maxShard = Math.Min(cost.generic, this.generic);
                this.generic -= maxShard;
                cost.generic -= maxShard;
                if (cost.generic > 0)
                {
                    maxShard = Math.Min(cost.generic, this.r);
                    this.r -= maxShard;
                    cost.generic -= maxShard;
                    if (cost.generic > 0)
                    {
                        maxShard = Math.Min(cost.generic, this.g);
                        this.g -= maxShard;
                        cost.generic -= maxShard;
                        if (cost.generic > 0)
                        {
                            maxShard = Math.Min(cost.generic, this.w);
                            this.w -= maxShard;
                            cost.generic -= maxShard;
                            if (cost.generic > 0)
                            {
                                maxShard = Math.Min(cost.generic, this.u);
                                this.u -= maxShard;
                                cost.generic -= maxShard;
                                if (cost.generic > 0)
                                {
                                    maxShard = Math.Min(cost.generic, this.b);
                                    this.b -= maxShard;
                                    cost.generic -= maxShard;
                                    if (cost.generic > 0)
                                    {
                                        maxShard = Math.Min(cost.generic, this.c);
                                        this.c -= maxShard;
                                        cost.generic -= maxShard;
                                        if (cost.generic > 0)
                                        {
                                            maxShard = Math.Min(cost.generic, this.multiAmount);
                                            this.multiAmount -= maxShard;
                                            cost.generic -= maxShard;
                                        }
                                        // The extra slots are drawn on only when slot 0 is in use,
                                        // since addMultiSymbol fills slot 0 before the others.
                                        if (this.mSym0 != -1 && cost.generic > 0)
                                        {
                                            maxShard = Math.Min(cost.generic, this.mAmt0);
                                            this.mAmt0 -= maxShard;
                                            cost.generic -= maxShard;
                                            if (cost.generic > 0)
                                            {
                                                maxShard = Math.Min(cost.generic, this.mAmt1);
                                                this.mAmt1 -= maxShard;
                                                cost.generic -= maxShard;
                                                if (cost.generic > 0)
                                                {
                                                    maxShard = Math.Min(cost.generic, this.mAmt2);
                                                    this.mAmt2 -= maxShard;
                                                    cost.generic -= maxShard;
                                                    if (cost.generic > 0)
                                                    {
                                                        maxShard = Math.Min(cost.generic, this.mAmt3);
                                                        this.mAmt3 -= maxShard;
                                                        cost.generic -= maxShard;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Success means the cost's total, generic and all hybrids included, has reached 0.
            // Example: pool r=1, g=1, generic=1 against cost r=1, g=2 leaves the cost at g=1 after
            // the color step. Generic mana in the pool never pays a color, so the result is false.
            if (cost.maxGeneric() == 0)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Pays amt mana of the hybrid symbol sym from this pool, as calcManaMath pays a cost's
        /// main hybrid, and returns what is left unpaid of amt.
        /// </summary>
        private short payHybrid(short sym, short amt)
        {
            // The helper cost holds only the hybrid, and its extra slots are unused. The nested
            // calcManaMath therefore skips the cost's extra slot block, and the recursion goes no
            // deeper. With amt 0 no step fires and 0 comes back. Example: sym R/G (3), amt 2
            // against a pool with r=1 returns 1 and leaves the pool at r=0.
            ManaShard hybrid = new ManaShard(0, 0, 0, 0, 0, 0, 0, sym, amt);
            this.calcManaMath(hybrid);
            return hybrid.multiAmount;
        }

        /// <summary>
        /// Pays this cost's single colors from amt mana of the hybrid symbol sym, as calcManaMath
        /// pays them from a pool's main hybrid, and returns what is left of amt.
        /// </summary>
        private short payColorsFromHybrid(short sym, short amt)
        {
            // The pool side holds only the hybrid, and the cost side copies just this cost's
            // single colors, with no generic or hybrids. Only calcManaMath's pool-hybrid step can
            // take effect, and its results are copied back. Example: cost u=1, b=1 with sym U/B
            // (24), amt 1: U comes first in that step, so u becomes 0, b stays 1 and 0 is
            // returned.
            ManaShard hybrid = new ManaShard(0, 0, 0, 0, 0, 0, 0, sym, amt);
            ManaShard colors = new ManaShard(this.r, this.g, this.w, this.u, this.b, this.c, 0, 0, 0);
            hybrid.calcManaMath(colors);
            this.r = colors.r;
            this.g = colors.g;
            this.w = colors.w;
            this.u = colors.u;
            this.b = colors.b;
            this.c = colors.c;
            return hybrid.multiAmount;
        }

        public int CMC()
        {
            // Counts every symbol: generic by its number and each hybrid symbol once. Example:
            // generic 2, r 1 and one hybrid give 4.
            return this.maxGeneric();
        }

        public short maxGeneric()
        {
            // The sum is computed as an int and cast to short, so totals above 32767 wrap to
            // negative.
            return (short)(this.r + this.g + this.w + this.u +
                this.b + this.c + this.generic + this.multiAmount +
                this.mAmt0 + this.mAmt1 + this.mAmt2 + this.mAmt3);
        }

        public short maxNonGeneric()
        {
            // Same total without generic. calcManaMath uses it to tell whether any colored or
            // hybrid part is still owed.
            return (short)(this.r + this.g + this.w + this.u +
                this.b + this.c + this.multiAmount +
                this.mAmt0 + this.mAmt1 + this.mAmt2 + this.mAmt3);
        }

        public MANA pieColors()
        {
            // Starts from GENERIC, which has no bits, and ORs in each color with a positive count.
            // It then ORs in the symbols of hybrid slots whose amount is positive, so a hybrid
            // adds all its colors at once.
            MANA ret = MANA.GENERIC;
            if (this.r > 0)
            {
                ret |= MANA.R;
            }
            if (this.g > 0)
            {
                ret |= MANA.G;
            }
            if (this.w > 0)
            {
                ret |= MANA.W;
            }
            if (this.u > 0)
            {
                ret |= MANA.U;
            }
            if (this.b > 0)
            {
                ret |= MANA.B;
            }
            if (this.c > 0)
            {
                ret |= MANA.C;
            }
            if (this.multiAmount > 0)
            {
                ret = (MANA)((int)ret | (int)this.multiSymbol);
            }
            if (this.mAmt0 > 0)
            {
                ret = (MANA)((int)ret | (int)this.mSym0);
            }
            if (this.mAmt1 > 0)
            {
                ret = (MANA)((int)ret | (int)this.mSym1);
            }
            if (this.mAmt2 > 0)
            {
                ret = (MANA)((int)ret | (int)this.mSym2);
            }
            if (this.mAmt3 > 0)
            {
                ret = (MANA)((int)ret | (int)this.mSym3);
            }
            return ret;
        }

        public static MANA pieMissingColors(MANA pieSource, MANA pieCost)
        {
            // & binds tighter than ^, so the result is the cost bits not in the source. Example:
            // source R|G (3) and cost G|U (10) give 3 & 10 = 2, then 2 ^ 10 = 8, so U is missing.
            return (pieSource & pieCost ^ pieCost);
        }

        public bool pieSharesAtLeastOneColor(MANA pie1, MANA pie2)
        {
            // Reads only its arguments, not this shard.
            return (pie1 & pie2) > 0;
        }

        public void reset()
        {
            // Clears the counts and hybrid slots, but not the backup fields.
            this.r = this.g = this.w = this.u = this.b = this.c = this.generic = this.multiAmount = 0;
            this.multiSymbol = 0;
            this.mSym0 = this.mSym1 = this.mSym2 = this.mSym3 = -1;
            this.mAmt0 = this.mAmt1 = this.mAmt2 = this.mAmt3 = 0;
        }

        public void addMana(MANA symbol, short quantity)
        {
            // Single-color values and GENERIC go to their own counters. Any other value, whether a
            // named pair, ANY or another OR, is stored as a hybrid symbol by addMultiSymbol.
            switch (symbol)
            {
                case MANA.R:
                    this.r += quantity;
                    break;
                case MANA.G:
                    this.g += quantity;
                    break;
                case MANA.W:
                    this.w += quantity;
                    break;
                case MANA.U:
                    this.u += quantity;
                    break;
                case MANA.B:
                    this.b += quantity;
                    break;
                case MANA.C:
                    this.c += quantity;
                    break;
                case MANA.GENERIC:
                    this.generic += quantity;
                    break;
                default:
                    this.addMultiSymbol((short)symbol, quantity);
                    break;
            }
        }

        public void addManaShard(ManaShard m)
        {
            // Adds m's single and generic counts, but only m's main hybrid slot, through
            // addMultiSymbol, so it can join this shard's main slot or an extra one. Passing this
            // shard itself doubles the counts, since each value of m is read before it is added.
            this.r += m.r;
            this.g += m.g;
            this.w += m.w;
            this.u += m.u;
            this.b += m.b;
            this.c += m.c;
            this.generic += m.generic;

            this.addMultiSymbol(m.multiSymbol, m.multiAmount);
        }

        /// <summary>
        /// A new hybrid symbol joins the main slot when that slot holds the same symbol or is
        /// empty. Otherwise it goes to the first extra slot that holds the same symbol or is unused
        /// (-1). When all are taken by other symbols, slot 3 takes it and keeps both symbols' colors.
        /// </summary>
        public void addMultiSymbol(short m, short quantity)
        {
            // If the main slot's amount is 0, its symbol is replaced by m even when another symbol
            // was set.
            if ((this.multiSymbol == m) || (this.multiAmount == 0))
            {
                this.multiAmount += quantity;
                this.multiSymbol = m;
            }
            else if ((this.mSym0 == -1) || (this.mSym0 == m))
            {
                this.mAmt0 += quantity;
                this.mSym0 = m;
            }
            else
                if ((this.mSym1 == -1) || (this.mSym1 == m))
                {
                    this.mAmt1 += quantity;
                    this.mSym1 = m;
                }
                else
                    if ((this.mSym2 == -1) || (this.mSym2 == m))
                    {
                        this.mAmt2 += quantity;
                        this.mSym2 = m;
                    }
                    else
                        if ((this.mSym3 == -1) || (this.mSym3 == m))
                        {
                            this.mAmt3 += quantity;
                            this.mSym3 = m;
                        }
                        else
                        {
                            // Example: slot 3 holds R/U (9) and B/G (18) arrives with every slot
                            // taken by other symbols. Slot 3 becomes 27, and its amount grows by
                            // the quantity.
                            this.mAmt3 += quantity;
                            this.mSym3 |= m;
                        }
        }

        /// <summary>
        /// True when the one-letter color has a positive count, or is among the main hybrid's bits
        /// with a positive amount. Extra hybrid slots are not checked. Any other string, lower case
        /// included, gives false.
        /// </summary>
        public bool contains(string color)
        {

            if (color == "R")
            {
                if ((this.r > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.R) != 0))
                {
                    return true;
                }
                return false;
            }
            if (color == "G")
            {
                if ((this.g > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.G) != 0))
                {
                    return true;
                }
                return false;
            }
            if (color == "W")
            {
                if ((this.w > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.W) != 0))
                {
                    return true;
                }
                return false;
            }
            if (color == "U")
            {
                if ((this.u > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.U) != 0))
                {
                    return true;
                }
                return false;
            }
            if (color == "B")
            {
                if ((this.b > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.B) != 0))
                {
                    return true;
                }
                return false;
            }
            if (color == "C")
            {
                if ((this.c > 0) || (this.multiAmount > 0 && (this.multiSymbol & (short)MANA.C) != 0))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// The extra slots are saved only when slot 0 is in use, and restore checks the same
        /// condition.
        /// </summary>
        public void backup()
        {
            this.r_backup = this.r;
            this.g_backup = this.g;
            this.w_backup = this.w;
            this.u_backup = this.u;
            this.b_backup = this.b;
            this.c_backup = this.c;
            this.generic_backup = this.generic;
            this.multiAmount_backup = this.multiAmount;
            if (this.mSym0 != -1)
            {
                this.mAmt0_backup = this.mAmt0;
                this.mAmt1_backup = this.mAmt1;
                this.mAmt2_backup = this.mAmt2;
                this.mAmt3_backup = this.mAmt3;
                this.mSym0_backup = this.mSym0;
                this.mSym1_backup = this.mSym1;
                this.mSym2_backup = this.mSym2;
                this.mSym3_backup = this.mSym3;
            }
        }

        /// <summary>
        /// The slot check reads the current mSym0, which calcManaMath never assigns, so it agrees
        /// with the check made in backup. multiSymbol is neither saved nor restored.
        /// </summary>
        public void restore()
        {
            this.r = this.r_backup;
            this.g = this.g_backup;
            this.w = this.w_backup;
            this.u = this.u_backup;
            this.b = this.b_backup;
            this.c = this.c_backup;
            this.generic = this.generic_backup;
            this.multiAmount = this.multiAmount_backup;

            if (this.mSym0 != -1)
            {
                this.mAmt0 = this.mAmt0_backup;
                this.mAmt1 = this.mAmt1_backup;
                this.mAmt2 = this.mAmt2_backup;
                this.mAmt3 = this.mAmt3_backup;
                this.mSym0 = this.mSym0_backup;
                this.mSym1 = this.mSym1_backup;
                this.mSym2 = this.mSym2_backup;
                this.mSym3 = this.mSym3_backup;
            }
        }

        /// <summary>
        /// Compares the single, generic and main hybrid amounts. The main hybrid symbol and the
        /// extra slots are not compared, so shards that differ only there count as equal.
        /// </summary>
        public static bool equals(ManaShard ms1, ManaShard ms2)
        {
            if (ms1.b == ms2.b && ms1.c == ms2.c && ms1.g == ms2.g && ms1.generic == ms2.generic
                && ms1.multiAmount == ms2.multiAmount && ms1.r == ms2.r && ms1.u == ms2.u && ms1.w == ms2.w)
            {
                return true;
            }
            return false;
        }

        public static void Main(string[] args)
        {
            int max = 22345678;

            

            // Main slot R/U (9) with amount 1. Adding the shard to itself makes the amount 2, and
            // B/G (18) then goes to extra slot 0 with amount 1.
            ManaShard m = new ManaShard(
                0, 0, 0, 0, 0, 0, 0, 0, 0) { multiAmount = 1, multiSymbol = (short)MANA.R | (short)MANA.U };
            m.addManaShard(m);
            m.addMultiSymbol((short)MANA.B|(short)MANA.G, 1);

            // The cost is three hybrid symbols of R/G (3).
            ManaShard c = new ManaShard()
                        {
                            multiAmount = 3,
                            multiSymbol = 3
                        };

            // The pool's R/U slot shares R with the cost symbol and pays two of them. The B/G slot
            // shares G and pays the last one. So this prints Paid = True, and the pool keeps its
            // reduced amounts.
            bool paid = m.payFromPool(c);
            Console.WriteLine("Paid = " + paid);
            Console.ReadKey();

            DateTime start2 = DateTime.Now;
            Console.WriteLine();
            Console.WriteLine("START TIME2: " + start2.ToLongTimeString());
            int i = 0;
            // Runs max iterations, each building two Mana values and calling their two methods, to
            // time them against the ManaShard loop below.
            for (i = 0; i < max; i++)
            {
                Mana cost = new Mana(1, 2, 0, 0, 0, 0, 0);
                Mana pool = new Mana(1, 1, 0, 0, 0, 0, 1);

                pool.costMinusCorrectMana(cost);
                pool.costMinusColorlessMana(cost);
            }
            DateTime step2 = DateTime.Now;

            Console.WriteLine("END TIME: " + step2.ToLongTimeString());
            // start minus end is negative, so Duration() makes the span positive before taking the
            // seconds.
            Console.WriteLine("SIMPLE MANA ELAPSED: " + (start2 - step2).Duration().TotalSeconds);

            Console.WriteLine();

            DateTime start = DateTime.Now;
            Console.WriteLine("START TIME: " + start.ToLongTimeString());
            // Runs the same counts through ManaShard and payFromPool, so the two elapsed times can
            // be compared.
            for (int h = 0; h < max; h++)
            {
                ManaShard cost = new ManaShard(1, 2, 0, 0, 0, 0, 0, 0, 0);
                ManaShard pool = new ManaShard(1, 1, 0, 0, 0, 0, 1, 0, 0);

                cost.payFromPool(pool);
            }
            DateTime step = DateTime.Now;

            Console.WriteLine("END TIME: " + step.ToLongTimeString());
            Console.WriteLine("ManaShard ELAPSED: " + (start - step).Duration().TotalSeconds);

            Console.ReadKey();
        }
    }
}
