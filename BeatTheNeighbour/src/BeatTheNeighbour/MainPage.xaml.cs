/*
 * Runs a two-player card game in which the player and the computer take turns moving the top card
 * of their own hand onto the bottom of a shared pile. An ace or a card numbered above ten makes
 * the other side lay down a set number of cards, and if all of those are plain cards, the side
 * that laid the ace or high card takes the whole pile. Each move is shown in two steps: a flip of
 * the card image, then a storyboard that moves it. The Completed handler of that storyboard drives
 * the next game step, so turns carry on through animation callbacks rather than in a loop. The
 * hands, the pile, the pending count and the card being moved are fields shared by all these
 * handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using cards;
using System.Windows.Media.Imaging;

namespace beatneighbour
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The two hands and the shared pile are rebuilt by newGame; _inplay collects every card
        /// laid since someone last took the pile.
        /// </summary>
        private Hand _player_hand = null;
        private Hand _computer_hand = null;
        private Hand _inplay = null;
        /// <summary>
        /// Number of cards the side now laying still owes to the last ace or high card; zero means
        /// none is owed.
        /// </summary>
        private int _num_required = 0;
        private Uri moving_card_uri = null;
        private Uri top_card_uri = null;
        /// <summary>
        /// Selects which movement storyboard onCompleteFlip starts: 0 computer card, 1 player card,
        /// 2 player takes pile, 3 computer takes pile.
        /// </summary>
        private int moving_type = 0;
        Card _moving_card = null;
        /// <summary>
        /// Set to 1 by onCard when the player's last owed card fails, so the computer-takes-pile
        /// animation runs after the player's card lands.
        /// </summary>
        int _next_state = 0;
        /// <summary>
        /// Also decides which hand check_end inspects after the player's card lands: the computer's
        /// if it plays next, otherwise the player's.
        /// </summary>
        bool _computer_has_next_go = true;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // Each storyboard's Completed handler continues the game, so the order of turns
            // depends on these hookups.
            this.move_computer_card.Completed += onComputerCardAnimateEnd;
            this.move_player_card.Completed += onPlayerCardAnimateEnd;
            this.player_wins_cards.Completed += onPlayerWinCardsAnimateEnd;
            this.computer_wins_cards.Completed += onComputerWinCardsAnimateEnd;
            this.flipcard1.Completed += onCompleteHalfFlip;
            this.flipcard2.Completed += onCompleteFlip;
            
            newGame();
        }

        /// <summary>
        /// Starts face-down at the computer's position; onCompleteHalfFlip swaps in the face image
        /// from moving_card_uri partway through the flip.
        /// </summary>
        void run_animate_move_computer_card(Card c)
        {
            var ttr = (CompositeTransform)this.movingCard.RenderTransform;
            ttr.TranslateY = 0;
            this.movingCard.Visibility = System.Windows.Visibility.Visible;

            moving_card_uri = _moving_card.image_uri();
            movingCard.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));
            moving_type = 0;
            flipcard1.Begin();
        }

        void run_animate_move_player_card(Card c)
        {
            var ttr = (CompositeTransform)this.movingCard.RenderTransform;
            // 260 places the card at the player's side, so the move storyboard carries it from
            // there to the pile.
            ttr.TranslateY = 260;
            this.movingCard.Visibility = System.Windows.Visibility.Visible;

            moving_card_uri = _moving_card.image_uri();
            movingCard.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));
            moving_type = 1;
            flipcard1.Begin();
        }

        /// <summary>
        /// The reverse of a play: the card starts showing the pile's top face and flips to the card
        /// back before moving to the winner.
        /// </summary>
        void run_animate_player_wins_cards()
        {
            var ttr = (CompositeTransform)this.movingCard.RenderTransform;
            ttr.TranslateY = 130;
            this.movingCard.Visibility = System.Windows.Visibility.Visible;
            movingCard.Source = new BitmapImage(top_card_uri);
            moving_card_uri = new Uri("Images/card_back.png", UriKind.Relative);
            moving_type = 2;
            flipcard1.Begin();
        }

        void run_animate_computer_wins_cards()
        {
            var ttr = (CompositeTransform)this.movingCard.RenderTransform;
            ttr.TranslateY = 130;
            this.movingCard.Visibility = System.Windows.Visibility.Visible;
            movingCard.Source = new BitmapImage(top_card_uri);
            moving_card_uri = new Uri("Images/card_back.png", UriKind.Relative);
            moving_type = 3;
            flipcard1.Begin();
        }

        /// <summary>
        /// The first half of the flip has turned the image edge-on, so the new source is set while
        /// it can't be seen, and then the second half runs.
        /// </summary>
        void onCompleteHalfFlip(object sender, EventArgs e)
        {
            movingCard.Source = new BitmapImage(moving_card_uri);
            flipcard2.Begin();
        }
        /// <summary>
        /// After the flip ends, the movement chosen by moving_type starts; its Completed handler
        /// takes the game on.
        /// </summary>
        void onCompleteFlip(object sender, EventArgs e)
        {
            if (moving_type == 0)
            {
                move_computer_card.Begin();
            }
            else if (moving_type == 1)
            {
                move_player_card.Begin();
            }
            else if (moving_type == 2)
            {
                player_wins_cards.Begin();
            }
            else if (moving_type == 3)
            {
                computer_wins_cards.Begin();
            }
            
        }
        void newGame()
        {
            this.newgame.Visibility = System.Windows.Visibility.Collapsed;

            this.inuse_cards.Text = "";
            this.cards_required.Text = "";
            this.card0.IsEnabled = true;
            this.yourturn.Visibility = System.Windows.Visibility.Visible;
            this.myturn.Visibility = System.Windows.Visibility.Collapsed;
            this.playerpack.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));

            this.computerpack.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));

            
            this.currentcard.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));
            this.currentcard.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
            this.gameover.Text = "";
            // Both hands get 26 cards from the same pack, dealt one after the other.
            Pack pck = new Pack(false);
            _player_hand = new Hand();
            _computer_hand = new Hand();
            _player_hand.addFrom(pck, 26);
            _computer_hand.addFrom(pck, 26);
            _inplay = new Hand();
            _num_required = 0;
            this.player_cards.Text = _player_hand.numcards().ToString();
            this.computer_cards.Text = _computer_hand.numcards().ToString();
        }

        /// <summary>
        /// Gives the number of cards the other side must lay after this card: an ace (1) asks for
        /// 4, a card above ten asks for its number minus ten (12 asks for 2), and any other card
        /// asks for none.
        /// </summary>
        int num_required(Card c)
        {
            switch (c.number())
            {
                case 1: return 4;
                default:
                    return c.number()>10 ? c.number() - 10 : 0;
            }
        }

        void set_num_required(Card c)
        {
            _num_required = num_required(c);
            update_required_text();
        }

        void update_all_text()
        {
            update_required_text();
            this.computer_cards.Text = _computer_hand.numcards().ToString();
            this.player_cards.Text = _player_hand.numcards().ToString();
            this.inuse_cards.Text = _inplay.numcards().ToString();
        }

        void update_required_text()
        {
            if (_num_required == 0)
            {
                this.cards_required.Text = "";
            }
            else
            {
                this.cards_required.Text = _num_required.ToString() + " required";
            }
        }

        /// <summary>
        /// check_end runs first, so a computer with no cards left loses before take1 is called on
        /// an empty hand.
        /// </summary>
        void computer_turn()
        {
            this.myturn.Visibility = System.Windows.Visibility.Visible;
            this.yourturn.Visibility = System.Windows.Visibility.Collapsed;
            if (check_end(true)) return;
            // The card goes from the top of the hand to the bottom of the pile and is saved in
            // _moving_card for the animation handlers.
            _moving_card = _computer_hand.take1();
            _inplay.addToBottom(_moving_card);
            update_all_text();
            if (_computer_hand.numcards() < 1)
            {
                computerpack.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
            }

            run_animate_move_computer_card(_moving_card);
        }

        void onComputerCardAnimateEnd(object sender, EventArgs e)
        {
            top_card_uri = _moving_card.image_uri();
            currentcard.Source = new BitmapImage(top_card_uri);
            this.movingCard.Visibility = System.Windows.Visibility.Collapsed;
            // True only when a count is owed and the computer's card is a plain one, so the
            // computer has to keep laying cards.
            if (!(_num_required == 0 || num_required(_moving_card) != 0))
            {
                if (check_end(true)) return;
                if (_num_required > 0)
                {
                    --_num_required;
                    update_required_text();
                    // The computer has laid all owed cards without an ace or high card, so the
                    // player takes the pile and leads next.
                    if (_num_required == 0)
                    {
                        // win
                        _player_hand.addAllFrom(_inplay);
                        update_all_text();
                        playerpack.Source = new BitmapImage(new Uri("Images/card_back.png", UriKind.Relative));
                        currentcard.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
                        card0.IsEnabled = true;
                        run_animate_player_wins_cards();
                        this.yourturn.Visibility = System.Windows.Visibility.Visible;
                        this.myturn.Visibility = System.Windows.Visibility.Collapsed;
                        return;
                    }
                }
                // The computer still owes cards, so it lays again at once, with no player input in
                // between.
                computer_turn();
            }
            else
            {
                // Either no count was owed, or the computer laid an ace or high card; the count
                // for the player is set from this card (zero for a plain card) and the turn passes
                // to the player.
                set_num_required(_moving_card);
                card0.IsEnabled = true;
                this.yourturn.Visibility = System.Windows.Visibility.Visible;
                this.myturn.Visibility = System.Windows.Visibility.Collapsed;
                if (check_end(false)) return;
            }
            
        }

        void game_over(string msg)
        {
            this.newgame.Visibility = System.Windows.Visibility.Visible;
            this.gameover.Text = msg;
            card0.IsEnabled = false;
        }
        /// <summary>
        /// When true, checks the computer's hand (empty means the player wins); when false, checks
        /// the player's hand (empty means the player loses).
        /// </summary>
        bool check_end(bool computers_turn)
        {
            if (computers_turn)
            {
                if (_computer_hand.numcards() == 0)
                {
                    computerpack.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
                    game_over("Congratulations! You win");
                    return true;
                }
            }
            else
            {
                if (_player_hand.numcards() == 0)
                {
                    playerpack.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
                    game_over("You lose!");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The button is disabled at once so no second tap can start a move before this one's
        /// animation ends.
        /// </summary>
        void onCard(object sender, RoutedEventArgs e)
        {
            card0.IsEnabled = false;
            _moving_card = _player_hand.take1();
            _inplay.addToBottom(_moving_card);
            update_all_text();
            _next_state = 0;
            _computer_has_next_go = true;
            if (_player_hand.numcards() < 1)
            {
                playerpack.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
            }
            // The player has laid a plain card while owing cards, so the computer does not play
            // next.
            if (num_required(_moving_card)==0 && _num_required > 0)
            {
                // This was the last owed card, so the computer takes the pile; _next_state makes
                // onPlayerCardAnimateEnd show that after this card lands.
                if (_num_required == 1)
                {
                    _computer_hand.addAllFrom(_inplay);
                    update_all_text();
                    _next_state = 1;
                    _num_required = 0;
                    update_required_text();
                    _computer_has_next_go = false;
                }
                else
                {
                    // More cards are still owed, so the turn stays with the player and the button
                    // is enabled again after the animation.
                    _computer_has_next_go = false;
                    --_num_required;
                    update_required_text();
                }
            }
            else
            {
                // An ace or high card makes the computer owe cards; a plain card with nothing owed
                // sets the count to zero, and the computer simply plays next.
                set_num_required(_moving_card);
            }
            run_animate_move_player_card(_moving_card);
        }

        void onPlayerCardAnimateEnd(object sender, EventArgs e)
        {
            top_card_uri = _moving_card.image_uri();
            currentcard.Source = new BitmapImage(top_card_uri);
            this.movingCard.Visibility = System.Windows.Visibility.Collapsed;
            // After the computer takes the pile, _computer_has_next_go is false, so this checks
            // whether the player's hand is now empty.
            if (check_end(_computer_has_next_go)) return;
            
            if (_next_state == 1)
            {
                currentcard.Source = new BitmapImage(new Uri("Images/card_holder.png", UriKind.Relative));
                run_animate_computer_wins_cards();
            }
            else if (_computer_has_next_go)
            {
                computer_turn();
            }
            else
            {
                card0.IsEnabled = true;
            }
        }
        void onPlayerWinCardsAnimateEnd(object sender, EventArgs e)
        {
            this.movingCard.Visibility = System.Windows.Visibility.Collapsed;
        }
        void onComputerWinCardsAnimateEnd(object sender, EventArgs e)
        {
            this.movingCard.Visibility = System.Windows.Visibility.Collapsed;
            // The button stays disabled after the computer takes the pile in onCard, and that is
            // what starts the computer's next turn here.
            if (!card0.IsEnabled)
            {
                computer_turn();
            }
        }
        void onNewGame(object sender, RoutedEventArgs e)
        {
            this.newgame.Visibility = System.Windows.Visibility.Collapsed;
            newGame();
        }
    }
}
