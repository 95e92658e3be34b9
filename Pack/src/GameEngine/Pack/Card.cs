/*
 * Each card holds one integer: its remainder by 4 gives the suit and its quotient plus 1 gives the
 * number, which image_uri maps to a PNG path.
 */
using System;

namespace cards
{
    enum Suite
    {
        Club,
        Spade,
        Heart,
        Diamond
    };

    public class Card
    {
        int _card_number;
        public Card(int num) { _card_number = num; }
 
        private Suite suite() { return (Suite)(_card_number % 4); }
        public int number() { return 1 + _card_number / 4; }
  
        public Uri image_uri()
        {
            int number = this.number();
            // For example, card 47 has number 12 and suit Diamond (3), giving index 5 + 1*4 + 3 =
            // 12.
            int index = (number == 1) ? 1 + _card_number :
                                        5 + (13 - number) * 4 + (int) suite();
            return new Uri("Images/" + index + ".png", UriKind.Relative);
        }
    }
}
